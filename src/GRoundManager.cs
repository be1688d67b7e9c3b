/*
 * Wraps the native GRoundSDK library for Unity. It reads the user and game identifiers as ANSI
 * strings and exposes analytics calls that pass the game and user ids straight to native code. It
 * also forwards the SDK's log messages to the Unity console. initializeSDK must run before any log
 * forwarding happens: it starts the SDK and then hands it the static delegate.
 */
using System;
using System.Runtime.InteropServices;
    public class GRoundManager {
        public delegate void LogsCallback(int a_iLogLevel, string a_strLogReceived);

        private const string DLL_NAME = "GRoundSDK";

        /// <summary>
        /// Keeping the callback in a static field keeps the delegate reachable for the garbage
        /// collector while native code holds only its function pointer.
        /// </summary>
        private static LogsCallback m_delOnLogReceived;

        #region SDK Methods

        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr gAuthGetUserUuid();

        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr gAuthGetGameId();

        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        private static extern void gInitialize();

        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern void gRegisterForLogs(LogsCallback a_delOnLogGenerated);

        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
       	public static extern int gAnalyticsInit(string game_id, string user_id);
       
        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int gAnalyticsGameEnter(string game_id, string user_id);
            
        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int gAnalyticsGameExit(string game_id, string user_id);

        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int gAnalyticsSpecial(string game_id, string user_id, string log_content);


        #endregion

        private static void OnLogReceived(int a_iLogLevel, string a_strLogReceived)
		{
            // Levels that match none of iLOG, iWARNING or iERROR fall through the switch and are
            // dropped without output.
            switch ((eLogType)a_iLogLevel)
            {
                case eLogType.iLOG: { UnityEngine.Debug.Log(a_strLogReceived); break; }
                case eLogType.iWARNING: { UnityEngine.Debug.LogWarning(a_strLogReceived); break; }
                case eLogType.iERROR: { UnityEngine.Debug.LogError(a_strLogReceived); break; }
            }
		}


        public static void initializeSDK() {

            // += appends to a multicast delegate, so each further call to initializeSDK adds
            // another OnLogReceived, and every message is then written once per call.
            GRoundManager.m_delOnLogReceived += OnLogReceived;
    
            gInitialize();

            // Registration follows gInitialize, and the SDK receives the static field rather than
            // a temporary delegate.
            gRegisterForLogs(m_delOnLogReceived);

        }

        public static string getUserId() {
            // PtrToStringAnsi builds a managed string from the null-terminated native text and
            // returns null for a zero pointer.
            return Marshal.PtrToStringAnsi(gAuthGetUserUuid());
        }

        public static string getGameId() {
            return Marshal.PtrToStringAnsi(gAuthGetGameId());
        }
    }
