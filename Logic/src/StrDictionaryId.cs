/// <summary>
/// Ids of rows of the StrDictionary table that code names.
/// </summary>
public static class StrDictionaryId
{
	public const int str_PopUpMsg_notice = 1001;
	public const int str_PopUpMsg_confirm = 1002;
	public const int str_PopUpMsg_cancel = 1003;
	public const int str_PopUpMsg_cancel_count = 1004;
	public const int str_PopUpMsg_refuse = 1005;
	public const int str_PopUpMsg_refuse_count = 1006;
	public const int str_PopUpMsg_accept = 1007;
}
