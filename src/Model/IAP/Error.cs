/*
 * Holds the request id, error code and message of a failed purchase.
 */
using UnityEngine;
using System;

namespace Model.IAP
{
    [System.Serializable]
    public class Error
    {
        public string requestId;
        public string errorCode;
        public string errorMessage;

        /// <summary>
        /// Declared without override, so only calls made through an Error-typed reference reach
        /// this text.
        /// </summary>
        public string ToString()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder("[Error]\n");
            sb.Append("requestId: " + requestId + "\n");
            sb.Append("errorCode: " + errorCode + "\n");
            sb.Append("errorMessage: " + errorMessage + "\n");

            return sb.ToString();
        }
    }
}
