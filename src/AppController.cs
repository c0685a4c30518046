/// <summary>
/// Holds one static flag, adShowing, readable and settable without an instance.
/// </summary>
public class AppController { public static bool adShowing; }
