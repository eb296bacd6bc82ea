// Stand-in for the Master Audio plug-in: buses and sound groups kept by name; playing a sound logs its name.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DarkTonic.MasterAudio
{
    public class GroupBus
    {
        public string busName;
        public float volume = 1f;
        public bool isMuted;
    }

    public static class MasterAudio
    {
        static readonly Dictionary<string, GroupBus> buses = new Dictionary<string, GroupBus>();
        static readonly Dictionary<string, MasterAudioGroup> groups = new Dictionary<string, MasterAudioGroup>();

        public static float MasterVolumeLevel { get; set; } = 1f;
        public static float PlaylistMasterVolume { get; set; } = 1f;

        public static void Reset()
        {
            buses.Clear();
            groups.Clear();
            MasterVolumeLevel = 1f;
            PlaylistMasterVolume = 1f;
        }

        public static void CreateBus(string busName, bool errorOnDuplicate = true)
        {
            GrabBusByName(busName);
        }

        // Buses are created on first use, so a bus named anywhere always exists.
        public static GroupBus GrabBusByName(string busName)
        {
            if (!buses.TryGetValue(busName, out GroupBus bus))
            {
                bus = new GroupBus { busName = busName };
                buses[busName] = bus;
            }
            return bus;
        }

        public static void MuteBus(string busName)
        {
            GrabBusByName(busName).isMuted = true;
        }

        public static void UnmuteBus(string busName)
        {
            GrabBusByName(busName).isMuted = false;
        }

        // Nothing really plays, so there is nothing to stop.
        public static void StopBus(string busName)
        {
        }

        // The fade completes at once: the bus takes the new volume, then the callback runs.
        public static void FadeBusToVolume(string busName, float newVolume, float fadeTime, Action completionCallback = null)
        {
            GrabBusByName(busName).volume = newVolume;
            completionCallback?.Invoke();
        }

        // Creates the group's object, named after the group, unless a live one exists already.
        public static Transform CreateNewSoundGroup(DynamicSoundGroup aGroup, string groupName, bool errorOnDuplicate = true)
        {
            if (!groups.TryGetValue(groupName, out MasterAudioGroup group) || group == null)
            {
                group = new GameObject(groupName).AddComponent<MasterAudioGroup>();
                group.busName = aGroup.busName;
                groups[groupName] = group;
            }
            return group.transform;
        }

        public static MasterAudioGroup GrabGroup(string groupName)
        {
            groups.TryGetValue(groupName, out MasterAudioGroup group);
            return group;
        }

        public static void PlaySound(string soundGroupName)
        {
            Debug.Log("MasterAudio: play " + soundGroupName);
        }
    }
}
