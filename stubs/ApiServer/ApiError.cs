// Stands in for the product's remote API server: an error answered with an HTTP status and a ResponseStatus body.
using System;

namespace TalteZa.Stubs.ApiServer;

public sealed class ApiError : Exception
{
    public ApiError(int status, string code, string message) : base(message)
    {
        Status = status;
        Code = code;
    }

    public int Status { get; }
    public string Code { get; }
}
