// Stand-in for UnityEngine.Application: save folder, frame rate setting, quit event.
namespace UnityEngine
{
	public static class Application
	{
		private static string s_DataPath;

		// default: $STONE_SAVE_DIR, else ./save (as a full path)
		public static string persistentDataPath
		{
			get
			{
				if (s_DataPath == null)
				{
					string env = System.Environment.GetEnvironmentVariable("STONE_SAVE_DIR");
					s_DataPath = System.IO.Path.GetFullPath(string.IsNullOrEmpty(env) ? "./save" : env);
				}
				return s_DataPath;
			}
			set { s_DataPath = value == null ? null : System.IO.Path.GetFullPath(value); }
		}
		public static int targetFrameRate { get; set; } = -1;
		public static event System.Action quitting;
		internal static void RaiseQuitting() { if (quitting != null) quitting(); }
	}
}
