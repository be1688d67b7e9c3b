using System.Collections.Generic;
using UnityEngine;

namespace pelderen{
    public class Utils : MonoBehaviour
    {
        public static float Random(float min, float max){
            return UnityEngine.Random.Range(min, max);
        }
        public static int Random(int min, int max){
            return UnityEngine.Random.Range(min, max);
        }
        internal static bool LazyDistanceCheck(Vector3 p1, Vector3 p2, float range)
        {
            return (p1.x < p2.x+range && p1.x > p2.x-range && p1.z < p2.z+range && p1.z > p2.z - range);
        }
        internal static bool headOrTails()
        {
            var check1 = Random(0f, 1f);
            bool headOrTails = (check1 > 0.5f) ? true : false;
            return headOrTails;
        }
        internal static float Dis2d(Vector3 v1, Vector3 v2)
        {
            return Vector2.Distance(new Vector2(v1.x, v1.z),new Vector2(v2.x, v2.z));
        }
        public static void DrawString(string text, Vector3 worldPos, Color? colour = null)
        {
#if UNITY_EDITOR
            GUIStyle style = new GUIStyle();
            UnityEditor.Handles.BeginGUI();
            if (colour is not null)
                GUI.color = (Color)colour;
            var view = UnityEditor.SceneView.currentDrawingSceneView;
            Vector3 screenPos = view.camera.WorldToScreenPoint(worldPos);
            Vector2 size = GUI.skin.label.CalcSize(new GUIContent(text));
            GUI.Label(new Rect(screenPos.x - (size.x / 2), -screenPos.y + view.position.height + 4, size.x, size.y), text, style);
            UnityEditor.Handles.EndGUI();
#endif
        }
        internal static void Lerp(Transform t, Transform reft, float v)
        {
            t.position = Vector3.Lerp(t.position, reft.position, v);
            t.rotation = Quaternion.Lerp(t.rotation, reft.rotation, v);
        }
        internal static void Lerp(Transform t, Transform reft1, Transform reft2, float v)
        {
            t.position = Vector3.Lerp(reft1.position, reft2.position, v);
            t.rotation = Quaternion.Lerp(reft1.rotation, reft2.rotation, v);
        }
        internal static float Dis(Vector3 position1, Vector3 position2)
        {
            return Vector3.Distance(position1,position2);
        }

        internal static Vector3 RandomVec3(float v1, float v2, float v3)
        {
            return new Vector3(Utils.Random(-v1, v1),Utils.Random(-v2, v2),Utils.Random(-v3, v3));
        }
        internal static Vector3 RandomVec3(float v1) { return new Vector3(Random(-v1,v1), Random(-v1, v1), Random(-v1, v1)); }
        internal static float LuckyOne() { return Random(0.0f, 1.0f); }
    }

    public class u
    {

        static public void DrawWireCapsule(Vector3 p1, float heigth, float radius)
        {
            DrawWireCapsule(p1, p1 + (Vector3.up * heigth), radius);
        }
        static public void DrawWireCapsule(Vector3 p1, Vector3 p2, float radius)
        {
#if UNITY_EDITOR

            UnityEditor.Handles.DrawLine(p1, p2);

            DrawWireCircle(p1, radius);
            DrawWireCircle(p2, radius);

            for (int i = 0; i < 90; i += 90)
            {
                UnityEditor.Handles.DrawWireArc(p1, Vector3.forward, Vector3.up, 360, radius);
                UnityEditor.Handles.DrawWireArc(p1, Vector3.right, Vector3.forward, 360, radius);
                UnityEditor.Handles.DrawWireArc(p1, Vector3.up, Vector3.right, 360, radius);
                UnityEditor.Handles.DrawWireArc(p2, Vector3.forward, Vector3.up, 360, radius);
                UnityEditor.Handles.DrawWireArc(p2, Vector3.right, Vector3.forward, 360, radius);
                UnityEditor.Handles.DrawWireArc(p2, Vector3.up, Vector3.right, 360, radius);
            }
#endif

        }

#if UNITY_EDITOR
        static public void DrawWireCircle(Vector3 pos, float radius)
        {
            float radian;
            Vector3 clinePos;
            Vector3 cameraToCircle = pos - Camera.current.transform.position;
            var nearPosList = new List<Vector3>();
            var farPosList = new List<Vector3>();

            Vector3 start = new Vector3(Mathf.Cos(0), 0, Mathf.Sin(0));
            for (var i = 1; i <= 30; i++)
            {
                radian = 2 * Mathf.PI * i / 30;
                clinePos = new Vector3(Mathf.Cos(radian), 0, Mathf.Sin(radian));
                var angle = Vector3.Angle(start, clinePos);
                start = clinePos;

                var normal = Vector3.Cross(clinePos, cameraToCircle); // 法線ベクトル
                var projectionVec = Vector3.Cross(normal, cameraToCircle) * radius; // 射影した方向ベクトル

                var rotatedVec = Quaternion.AngleAxis(angle, normal) * projectionVec;
                nearPosList.Add(pos + rotatedVec);
                farPosList.Add(pos - rotatedVec);
            }
            for (var i = 0; i < nearPosList.Count - 1; i++)
            {
                UnityEditor.Handles.DrawLine(nearPosList[i], nearPosList[i + 1]);
                UnityEditor.Handles.DrawLine(farPosList[i], farPosList[i + 1]);
            }
        }
#endif

        public static void DrawArrow(Vector3 pos, Vector3 dir)
        {
        }
    }



}
