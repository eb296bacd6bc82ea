// Stand-in for the Master Audio plug-in: sound-group components and the sound-group field attribute.
using System;
using UnityEngine;

namespace DarkTonic.MasterAudio
{
    // The template a sound group is created from.
    public class DynamicSoundGroup : MonoBehaviour
    {
        public string busName;
    }

    // A live sound group, made by MasterAudio.CreateNewSoundGroup.
    public class MasterAudioGroup : MonoBehaviour
    {
        public string busName;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SoundGroupAttribute : Attribute
    {
    }
}
