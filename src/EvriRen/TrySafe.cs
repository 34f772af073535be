/*
 * Runs an action up to five times, stopping at the first attempt that does not throw.
 */
using System;
using UnityEngine;

namespace EvriRen
{
    public class TrySafe
    {
        /// <summary>
        /// Returns true if an attempt completed and false if all five attempts threw; the
        /// exceptions themselves are discarded.
        /// </summary>
        public static bool Try(Action task)
        {
            bool bResult = false;
            for (int i=0;i<5;i++)
            {
                try
                {
                    task();
                    bResult = true;
                    break;
                }
                catch
                {
                }
            }

            return bResult;
        }
    }
}
