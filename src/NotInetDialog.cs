/// <summary>
/// Tells that there is no internet connection.
/// </summary>
public class NotInetDialog : CommonDialog
{
}
