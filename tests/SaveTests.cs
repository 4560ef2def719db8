/*
 * Checks that SaveManager keeps int, float, string and null values across a restart. It also
 * checks that a save file whose bytes can't be read is logged, read as empty, and then replaced by
 * the next save.
 */
using System.IO;
using Xunit;

namespace Tests
{
	public class SaveTests
	{
		[Fact]
		public void SavedValuesAreReadBackByTheNextRun()
		{
			using Session s = new Session();
			SaveManager.Instance.SetInt("Gold", 7);
			SaveManager.Instance.SetFloat("Speed", 1.5f);
			SaveManager.Instance.SetString("Language", "it");
			SaveManager.Instance.SetString("Nothing", null);
			s.Restart();

			Assert.Equal(7, SaveManager.Instance.GetInt("Gold"));
			Assert.Equal(1.5f, SaveManager.Instance.GetFloat("Speed"));
			Assert.Equal("it", SaveManager.Instance.GetString("Language"));
			Assert.Null(SaveManager.Instance.GetString("Nothing", "default"));
		}

		/// <summary>
		/// Each case writes a different unreadable file, paired with the message the loader must
		/// log for it.
		/// </summary>
		[Theory]
		[InlineData(new byte[] { 5, (byte)'S', (byte)'A', (byte)'V', (byte)'E', (byte)'1', 3, 0 }, "Save file is corrupted...")]
		[InlineData(new byte[] { 5, (byte)'O', (byte)'T', (byte)'H', (byte)'E', (byte)'R', 0, 0, 0, 0 }, "Unknown save format...")]
		public void ADamagedOrForeignSaveLoadsEmptyAndIsReplaced(byte[] file, string log)
		{
			using Session s = new Session();
			SaveManager.Instance.SetInt("Gold", 7);
			// The host quits before the file is written, so the restart reads the damaged bytes.
			s.Host.Quit();
			File.WriteAllBytes(Path.Combine(s.Data, "info.dat"), file);
			s.Restart();

			Assert.Contains(log, s.Output);
			// The default -1 shows that nothing from the damaged file was loaded.
			Assert.Equal(-1, SaveManager.Instance.GetInt("Gold", -1));
			SaveManager.Instance.SetInt("Gold", 3);
			s.Restart();
			Assert.Equal(3, SaveManager.Instance.GetInt("Gold"));
		}
	}
}
