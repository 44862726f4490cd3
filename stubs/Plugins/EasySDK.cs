// Stand-in for the phone's share and feedback SDK: prints what the share sheet and the feedback
// page would be given.
using System;

public class EasySDK
{
	public static void CallShare(string title, string text)
	{
		Console.WriteLine("EasySDK share: " + title + " | " + text);
	}

	public static void CallFeedBack()
	{
		Console.WriteLine("EasySDK feedback page");
	}
}
