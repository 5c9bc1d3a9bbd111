/*
 * Describes an API error by HTTP status code, error code, message, remote stack trace and a list
 * of per-field details. Each ApiExceptionDetail holds one field error and formats itself as a
 * single line of text.
 */
using System;
using System.Collections.Generic;
using System.Text;
using JetBrains.Annotations;

namespace Allaren.Api
{
    [PublicAPI]
    public class ApiException : Exception
    {
        public ApiException(int httpErrorCode, string errorCode, string message, string remoteStackTrace, IList<ApiExceptionDetail> details) : base(message)
        {
            RemoteStackTrace = remoteStackTrace;
            ErrorCode = errorCode;
            HttpErrorCode = httpErrorCode;
            Details = details;
        }

        /// <summary>
        /// The short form leaves RemoteStackTrace null and sets Details to an empty array, so
        /// Details is non-null here; the long form stores details exactly as passed, null included.
        /// </summary>
        public ApiException(int httpErrorCode, string errorCode, string message) : base(message)
        {
            ErrorCode = errorCode;
            HttpErrorCode = httpErrorCode;
            Details = System.Array.Empty<ApiExceptionDetail>();
        }

        public int HttpErrorCode { get; }
        public string ErrorCode { get; }
        public string RemoteStackTrace { get; }
        public IList<ApiExceptionDetail> Details { get; }
    }

    [PublicAPI]
    public class ApiExceptionDetail
    {
        public ApiExceptionDetail(string errorCode, string fieldName, string message)
        {
            ErrorCode = errorCode;
            FieldName = fieldName;
            Message = message;
        }

        public string ErrorCode { get; }
        public string FieldName { get; }
        public string Message { get; }

        /// <summary>
        /// Builds "code: field - message" and drops the code or field part when it is null or
        /// empty. Example: ("E1", "Name", "Required") gives "E1: Name - Required", and ("", "Name",
        /// "Required") gives "Name - Required".
        /// </summary>
        public override string ToString()
        {
            var builder = new StringBuilder();

            if (!string.IsNullOrEmpty(ErrorCode))
            {
                builder.Append(ErrorCode);
                builder.Append(": ");
            }

            if (!string.IsNullOrEmpty(FieldName))
            {
                builder.Append(FieldName);
                builder.Append(" - ");
            }

            builder.Append(Message);

            return builder.ToString();
        }
    }
}
