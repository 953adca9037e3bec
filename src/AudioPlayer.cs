/*
 * Plays named sound effects on the first idle audio source of the singleton. It skips the effect
 * when sound is off in the profile or the same effect already started this frame.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Common;
using UnityEngine;

namespace Assets.Scripts
{
    public class AudioPlayer : Singleton<AudioPlayer>
    {
        /// <summary>
        /// Maps each effect name to the frame it last played, so two calls in one frame do not
        /// stack the same sound.
        /// </summary>
        private static readonly Dictionary<string, int> Playlist = new Dictionary<string, int>(); 
        public List<AudioSource> AudioSources;
        public AudioClip[] Effects;

        public static void PlayEffect(string effect)
        {
            if (Playlist.ContainsKey(effect) && Playlist[effect] == Time.frameCount)
            {
                return;
            }

            if (Profile.Instance.NoSound.Bool)
            {
                return;
            }

            var played = false;
            // If every source is busy, the effect is dropped and not recorded. Single throws
            // unless exactly one clip has that name.
            foreach (var source in Instance.AudioSources)
            {
                if (!source.isPlaying)
                {
                    source.PlayOneShot(Instance.Effects.Single(i => i.name == effect));
                    played = true;
                    break;
                }
            }

            if (played)
            {
                if (Playlist.ContainsKey(effect))
                {
                    Playlist[effect] = Time.frameCount;
                }
                else
                {
                    Playlist.Add(effect, Time.frameCount);
                }
            }
        }
    }
}
