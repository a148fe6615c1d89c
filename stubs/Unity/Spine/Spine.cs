// Stand-in for the Spine runtime (namespace Spine): skeleton, bones, animation state with timed tracks; no skeleton files.
using System;
using System.Collections.Generic;

namespace Spine
{
    public class ExposedList<T>
    {
        public T[] Items = new T[0];

        public void Add(T item)
        {
            Array.Resize(ref Items, Items.Length + 1);
            Items[Items.Length - 1] = item;
        }
    }

    // There are no animation files: every animation lasts one second.
    public class Animation
    {
        internal readonly string name;

        public Animation(string name)
        {
            this.name = name;
        }

        public float Duration
        {
            get { return 1f; }
        }
    }

    // Knows the animations that have been asked for by name, in that order.
    public class SkeletonData
    {
        readonly ExposedList<Animation> animations = new ExposedList<Animation>();

        public ExposedList<Animation> Animations
        {
            get { return animations; }
        }

        public Animation FindAnimation(string name)
        {
            foreach (Animation a in animations.Items)
            {
                if (a.name == name)
                {
                    return a;
                }
            }
            Animation added = new Animation(name);
            animations.Add(added);
            return added;
        }
    }

    public class Bone
    {
        internal readonly string name;

        public Bone(string name)
        {
            this.name = name;
        }

        public float X, Y, WorldX, WorldY;
        public float ScaleX = 1, ScaleY = 1;
    }

    public class Event
    {
    }

    // Only the root bone is known, since no skeleton file is read.
    public class Skeleton
    {
        public float R = 1, G = 1, B = 1, A = 1;

        public Skeleton(SkeletonData data)
        {
            Data = data;
            RootBone = new Bone("root");
        }

        public SkeletonData Data { get; private set; }

        public Bone RootBone { get; private set; }

        public Bone FindBone(string boneName)
        {
            return boneName == RootBone.name ? RootBone : null;
        }

        public void SetSlotsToSetupPose()
        {
        }
    }

    public class TrackEntry
    {
        internal TrackEntry next;
        internal float trackTime;
        internal readonly bool loop;
        internal readonly float delay;

        internal TrackEntry(Animation animation, bool loop, float delay)
        {
            Animation = animation;
            this.loop = loop;
            this.delay = delay;
        }

        public Animation Animation { get; private set; }
    }

    // Each track plays its current entry; at the end of every cycle (only the first, if it does not
    // loop) Complete is raised, and an entry queued with AddAnimation takes over once the current
    // one has played for its duration plus the queued entry's delay.
    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);

        public event TrackEntryDelegate Complete;

        readonly SkeletonData data;
        readonly List<TrackEntry> tracks = new List<TrackEntry>();

        public AnimationState(SkeletonData data)
        {
            this.data = data;
        }

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            TrackEntry entry = new TrackEntry(data.FindAnimation(animationName), loop, 0);
            while (tracks.Count <= trackIndex)
            {
                tracks.Add(null);
            }
            tracks[trackIndex] = entry;
            return entry;
        }

        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            if (trackIndex >= tracks.Count || tracks[trackIndex] == null)
            {
                return SetAnimation(trackIndex, animationName, loop);
            }
            TrackEntry last = tracks[trackIndex];
            while (last.next != null)
            {
                last = last.next;
            }
            last.next = new TrackEntry(data.FindAnimation(animationName), loop, delay);
            return last.next;
        }

        public void Update(float delta)
        {
            for (int i = 0; i < tracks.Count; i++)
            {
                TrackEntry e = tracks[i];
                if (e == null)
                {
                    continue;
                }
                float d = e.Animation.Duration;
                int before = (int)(e.trackTime / d);
                e.trackTime += delta;
                int after = (int)(e.trackTime / d);
                if (after > before && (e.loop || before == 0) && Complete != null)
                {
                    Complete(e);
                }
                // A Complete handler may have set another animation on this track.
                if (tracks[i] == e && e.next != null && e.trackTime >= d + e.next.delay)
                {
                    e.next.trackTime = e.trackTime - d - e.next.delay;
                    tracks[i] = e.next;
                }
            }
        }
    }
}
