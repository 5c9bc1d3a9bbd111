/*
 * A subtype of InvalidOperationException whose only constructor takes no arguments, so it keeps
 * the base class's default message.
 */
using System;

namespace Allaren
{
  public class AppInvalidOperationException : InvalidOperationException
  {
    public AppInvalidOperationException()
    {
    }
  }
}
