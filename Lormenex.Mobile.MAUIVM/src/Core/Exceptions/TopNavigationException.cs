/*
 * Thrown by TopNavigation when the application exposes no main page navigation.
 */
namespace Lormenex.Mobile.MAUIVM.Core.Exceptions;

public class TopNavigationException : Exception { }
