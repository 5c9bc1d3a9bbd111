/*
 * Plays an audio stream at full volume through the plugin's shared player, loading the stream
 * before starting playback.
 */
using Plugin.SimpleAudioPlayer;
using System.IO;
using Allaren.Framework;
using Allaren.UI.ViewProcedure;

namespace TalteZa.XamAndroid.Device
{
	[VendoDependencyExport(typeof(IAudioPlayerService))]
	public class AudioPlayerService : IAudioPlayerService
	{
		public void Play(Stream stream)
		{
			var player = CrossSimpleAudioPlayer.Current;
			player.Load(stream);
			player.Volume = 1;
			player.Play();
		}
	}
}
