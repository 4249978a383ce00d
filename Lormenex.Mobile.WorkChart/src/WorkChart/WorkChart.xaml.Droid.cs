/*
 * Declares an empty public class in the WorkChart namespace.
 */
namespace WorkChart;
public class PlatformClass1 {}
