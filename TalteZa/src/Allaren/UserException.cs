/*
 * A WarningException subtype whose constructors pass the message, plus an inner exception or a
 * help URL, straight to the base.
 */
using System;
using System.ComponentModel;

namespace Allaren
{
  public class UserException : WarningException
  {
    public UserException(string message) : base(message)
    {
    }
    public UserException(string message, Exception innerException) : base(message, innerException)
    {
    }
    public UserException(string message, string helpUrl) : base(message, helpUrl)
    {
    }
  }
}
