/*
 * Stand-in for the Windows Media runtime, which is not on these machines: it hands a WMA file to
 * Debian's ffmpeg, which decodes it to a 16-bit PCM WAVE file that FileRead then reads.
 */
using System.Diagnostics;
using System.IO;

namespace QuaviNor
{
	public static class WindowsMedia
	{
		/// <summary>
		/// Returns the path of a temporary WAVE file that holds the decoded sound; the caller deletes
		/// it. Throws when ffmpeg can't be started or can't decode the file.
		/// </summary>
		public static string DecodeToWave(string file)
		{
			if (!File.Exists(file))
				throw new FileNotFoundException(file);
			string wave = Path.Combine(Path.GetTempPath(), System.Guid.NewGuid() + ".wav");
			ProcessStartInfo info = new ProcessStartInfo("ffmpeg");
			info.Arguments = string.Format("-nostdin -v error -y -i \"{0}\" -vn -acodec pcm_s16le \"{1}\"", file, wave);
			info.UseShellExecute = false;
			info.RedirectStandardError = true;
			using (Process ffmpeg = Process.Start(info))
			{
				string error = ffmpeg.StandardError.ReadToEnd();
				ffmpeg.WaitForExit();
				if (ffmpeg.ExitCode != 0)
				{
					File.Delete(wave);
					throw new InvalidDataException(error);
				}
			}
			return wave;
		}
	}
}
