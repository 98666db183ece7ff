// Boots the game through the host, as the start command does, on a fresh save folder per test.
using System;
using System.IO;
using Qarth;
using SydaTia.Game;
using StoneHost;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace StoneTests
{
	public abstract class Play : IDisposable
	{
		protected readonly string m_SaveDir = Path.Combine(Path.GetTempPath(), "stone-test-" + Guid.NewGuid().ToString("N"));

		protected Play()
		{
			AdsMgr.adReady = true;
			AdsMgr.adRewarded = true;
			Program.Boot(m_SaveDir);
		}

		protected static PlayerInfo player => DataClassHandler<PlayerInfo>.data;

		protected static string Do(params string[] lines)
		{
			string output = "";
			foreach (string line in lines)
			{
				output += Program.Execute(line);
			}
			return output;
		}

		// Quits (which saves) and starts again on the same save folder.
		protected void Restart()
		{
			Do("quit");
			Program.Boot(m_SaveDir);
		}

		public void Dispose()
		{
			Directory.Delete(m_SaveDir, true);
		}
	}
}
