/*
 * Loads sound effects and songs through the supplied ContentManager, keyed by asset name, and
 * plays them when the matching on flag is set. Effects live in a static dictionary holding one
 * SoundEffectInstance per name, shared by every SoundEngine and by the static GetSoundEffect.
 * Songs belong to each instance and play through MediaPlayer. Setting either volume clamps it,
 * pushes it to the platform volume and turns that channel off at zero.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Audio;

using System.Collections.Generic;

namespace Engine.GameEngine
{
    public class SoundEngine
    {
        /// <summary>
        /// Static: an effect added through any instance can be played through any other.
        /// </summary>
        private static Dictionary<string, SoundEffectInstance> soundEffects = new Dictionary<string, SoundEffectInstance>();
        private Dictionary<string, Song> songs = new Dictionary<string, Song>();
        private bool isMusicOn;
        private bool isSoundOn;
        private float soundVolume;
        private float songVolume;
        private ContentManager content;

        public bool IsMusicOn
        {
            get{
                return isMusicOn;
            }
            set{
                // Setting this flag directly leaves the volume untouched; the volume setters
                // overwrite it.
                isMusicOn = value;
            }
        }

        public bool IsSoundOn{
            get{
                return isSoundOn;
            }
            set{
                isSoundOn = value;
            }
        }
        public float SongVolume
        {
            get
            {
                return this.songVolume;
            }
            set
            {
                //make sure that the volume stays between 0 and 1.
                this.songVolume = MathHelper.Clamp(value, 0, 1);
                //adjusts the mediaplayer volume for the songs
                MediaPlayer.Volume = this.songVolume;
                // A song volume of 0 turns music off, so PlaySong then does nothing; any higher
                // value turns it back on.
                if (this.songVolume > 0)
                {
                    this.isMusicOn = true;
                }
                else
                {
                    this.isMusicOn = false;
                }
            }
        }

        public float SoundVolume
        {
            get
            {
                return this.soundVolume;
            }
            set
            {
                //make sure that the volume stays between 0 and 1.
                this.soundVolume = MathHelper.Clamp(value, 0, 1);
                //adjusts the master volume for all the sound effects
                SoundEffect.MasterVolume = this.soundVolume;
                // Likewise, a sound volume of 0 makes the play and resume methods do nothing.
                if (this.soundVolume > 0)
                {
                    this.isSoundOn = true;
                }
                else
                {
                    this.isSoundOn = false;
                }
            }
        }

        //you provide the content manager
        public SoundEngine(bool isSoundOn, bool isMusicOn, ContentManager content)
        {
            // Volumes start at 0 in these fields, and the platform volumes are not touched until a
            // volume setter runs.
            this.isSoundOn = isSoundOn;
            this.isMusicOn = isMusicOn;
            this.content = content;
        }

        public void AddSong(string songName)
        {
            // Adding a name twice loads it once; the first load is kept.
            if (!songs.ContainsKey(songName))
            {
                songs.Add(songName, content.Load<Song>(songName));
            }
        }

        public static SoundEffectInstance GetSoundEffect(string name)
        {
            if (soundEffects.ContainsKey(name))
            {
                return soundEffects[name];
            }

            return null;
        }
        public void AddSound(string soundEffectName)
        {
            if (!soundEffects.ContainsKey(soundEffectName))
            {
                soundEffects.Add(soundEffectName, content.Load<SoundEffect>(soundEffectName).CreateInstance());
            }
        }

        public void AddSound(string soundEffectName, bool isLooped)
        {
            if (!soundEffects.ContainsKey(soundEffectName))
            {
                soundEffects.Add(soundEffectName, content.Load<SoundEffect>(soundEffectName).CreateInstance());
                // The loop flag applies only when the name is first added; a name already present
                // keeps its setting.
                soundEffects[soundEffectName].IsLooped = isLooped;
            }
        }

        //you will refer the sound effect to their file names like this SoundEngine.PlaySoundEffect("TestSE");
        public void PlaySoundEffect(string name)
        {
            if (this.isSoundOn)
                if (soundEffects.ContainsKey(name))
                    soundEffects[name].Play();
        }

        /// <summary>
        /// Same checks and call as PlaySoundEffect.
        /// </summary>
        public void PlaySoundEffectWithPitchChanged(string name)
        {
            if (this.isSoundOn)
                if (soundEffects.ContainsKey(name))
                    soundEffects[name].Play();
        }
        public void StopSoundEffect(string name)
        {
            // No sound-on check here, so effects can be stopped even after sound is turned off.
            if (soundEffects.ContainsKey(name))
                soundEffects[name].Stop();
        }

        public void ResumeSoundEffect(string name)
        {
            if (this.isSoundOn)
                if (soundEffects.ContainsKey(name))
                    soundEffects[name].Resume();
        }

        //song keys will equal their file names that's an important thing to know.

        public void PlaySong(string name)
        {
            if (this.IsMusicOn)
                if (songs.ContainsKey(name))
                {
                    // Play starts the song from the beginning; IsRepeating then makes it loop.
                    MediaPlayer.Play(songs[name]);
                    MediaPlayer.IsRepeating = true;
                }
        }

        public string MusicState()
        {
            if (this.isMusicOn)
                return "On";
            return "Off";
        }

        //call when exiting a screen, you shouldn't pause or stop when exiting the game as well, just let the engine handle it
        public void StopSongs()
        {
            // GameHasControl is false when the user's own music is playing, so this leaves that
            // music alone.
            if (MediaPlayer.GameHasControl)
                MediaPlayer.Stop();
        }

        public void ResumeSongs()
        {
            if (MediaPlayer.GameHasControl)
                MediaPlayer.Resume();
        }
    }
}
