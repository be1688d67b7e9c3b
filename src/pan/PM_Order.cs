/*
 * Represents one queued save, load or delete request that PlatformManager runs against the active
 * PlatformBase. Init(PlatformBase) appends FlagAsCompleted to completeCall and hands that delegate
 * to the platform. When the platform invokes the callback, the order marks itself complete and
 * passes itself to completeSelfFlag. PlatformManager initiates an order once, then polls
 * IsComplete on later frames.
 */
using System;
using UnityEngine;

namespace pan
{
    public class PM_Order
    {
        public enum OrderType { Load, Save, Delete }
        public OrderType orderType;
        public string paramString = "";
        /// <summary>
        /// Read only for Save orders, where it is cast with "as string" and passed as the file
        /// contents; a non-string value reaches WriteSave as null.
        /// </summary>
        public object paramObject;

        public Action completeCall;
        /// <summary>
        /// Invoked from FlagAsCompleted with this order as argument, after completedFlag is set, so
        /// handlers already see IsComplete() return true.
        /// </summary>
        public Action<PM_Order> completeSelfFlag;
        private float taskTime;
        private bool initiatedFlag;
        private bool completedFlag;

        private PlatformBase currentPlatform;

        public PM_Order(OrderType orderType, string paramString)
        {
            this.orderType = orderType;
            this.paramString = paramString;
        }

        public PM_Order(OrderType orderType, string paramString, Action completeCall)
        {
            this.orderType = orderType;
            this.paramString = paramString;
            this.completeCall += completeCall;
        }

        public PM_Order(OrderType orderType, string paramString, Action<PM_Order> completeCall)
        {
            this.orderType = orderType;
            this.paramString = paramString;
            this.completeSelfFlag += completeCall;
        }

        public PM_Order(OrderType orderType, string paramString, object paramObject, Action completeCall)
        {
            this.orderType = orderType;
            this.paramString = paramString;
            this.completeCall = completeCall;
            this.paramObject = paramObject;
        }

        internal void Init()
        {
            this.initiatedFlag = true;
        }

        internal bool Initiated()
        {
            return this.initiatedFlag;
        }

        internal void Update()
        {
            taskTime += Time.unscaledDeltaTime;
        }

        internal bool IsComplete()
        {
            return this.completedFlag;
        }

        internal void FlagAsCompleted()
        {
            completedFlag = true;
            if (completeSelfFlag != null)
            {
                completeSelfFlag(this);
            }
        }

        internal void Init(PlatformBase currentPlatform)
        {
            // Appending here means the caller's callback runs first and FlagAsCompleted last in
            // the same invocation; with no caller callback the delegate is just FlagAsCompleted.
            this.completeCall += FlagAsCompleted;
            this.currentPlatform = currentPlatform;

            if (orderType == OrderType.Save)
            {
                currentPlatform.WriteSave(paramString, (paramObject as string), completeCall);
            }
            else if (orderType == OrderType.Delete)
            {
                Debug.Log("delete order. Platform: " + currentPlatform);
                currentPlatform?.deleteSave(paramString, completeCall);
            }
            else if (orderType == OrderType.Load)
            {
                currentPlatform.LoadFile(paramString, completeCall);
            }

            // Marked initiated after dispatch; the base platforms invoke the callback before
            // returning, so the order can already be complete here.
            Init();
        }

        /// <summary>
        /// Strings compare by value, paramObject by reference (object ==) and delegates by their
        /// invocation lists. An initiated order carries FlagAsCompleted in completeCall, so it no
        /// longer equals a fresh request with the same callback.
        /// </summary>
        internal bool EqualsTo(PM_Order n)
        {
            if (orderType == n.orderType)
            {
                if (paramString == n.paramString)
                {
                    if (paramObject == n.paramObject)
                    {
                        if (completeCall == n.completeCall)
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }
    }
}
