/*
 * Wraps any exception, copying its message and keeping it as InnerException.
 */
namespace Lormenex.Mobile.MAUIVM.Core.Exceptions;

public class BackgroundWorkerException(Exception ex) : Exception(ex.Message, ex) { }
