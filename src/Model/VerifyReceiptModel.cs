/*
 * Plain serializable data holders for receipt verification results: a status code with a message,
 * a response envelope that nests a result, and a receipt with a status, a count and a product
 * list. Each ToString writes a bracketed header followed by one "name: value" line per field, for
 * logging.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace Model
{
    namespace IAP
    {

        [Serializable]
        public class Status
        {
            public string code;
            public string message;

            public Status()
            {
            }

            public override string ToString()
            {
                StringBuilder sb = new StringBuilder("[Status]\n");
                sb.Append("code: " + this.code + "\n");
                sb.Append("message: " + this.message + "\n");

                return sb.ToString();
            }
        }

        [Serializable]
        public class Response
        {
            public string api_version;
            public string identifier;
            public string method;
            public Result result;

            public Response()
            {
            }

            /// <summary>
            /// The nested result is appended after a blank line, and only when present.
            /// </summary>
            public override string ToString()
            {
                StringBuilder sb = new StringBuilder("[Response]\n");
                sb.Append("api_version: " + this.api_version + "\n");
                sb.Append("identifier: " + this.identifier + "\n");
                sb.Append("method: " + this.method + "\n");
                if (this.result != null)
                {
                    sb.Append("\n" + this.result.ToString());
                }

                return sb.ToString();
            }

        }

        [Serializable]
        public class VerifyReceipt
        {
            public int status;

            public string detail;

            public string message;

            /// <summary>
            /// count is stored as received and is never compared with the length of the product
            /// list.
            /// </summary>
            public int count;
            public List<Product> product;

            public VerifyReceipt()
            {
            }

            /// <summary>
            /// Appends each product's own text in list order; a null list adds nothing after the
            /// count line.
            /// </summary>
            public string ToString()
            {
                StringBuilder sb = new StringBuilder("[VerifyReceipt]\n");
                sb.Append("status: " + this.status + "\n");
                sb.Append("detail: " + this.detail + "\n");
                sb.Append("message: " + this.message + "\n");
                sb.Append("count: " + this.count + "\n");
                if (this.product != null)
                {
                    foreach (Product products in this.product)
                    {
                        sb.Append(products.ToString());
                    }
                }

                return sb.ToString();
            }
        }
    }
}
