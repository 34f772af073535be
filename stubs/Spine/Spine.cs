// Stand-in for the Spine runtime (namespace Spine): skeleton data read from the placeholder skeleton's plain lines, a skeleton whose slots each hold a region attachment, and an AnimationState that plays each animation for its duration and raises Start, its events, Complete (every loop) and End.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Spine
{
	public class EventData
	{
		public string Name;
		public EventData(string name) { Name = name; }
	}

	public class Event
	{
		public EventData Data;
		public float Time;
		public int Int;
		public Event(EventData data, float time, int value) { Data = data; Time = time; Int = value; }
	}

	public class Animation
	{
		public string Name;
		public float Duration;
		public List<Event> Events = new List<Event>();
		public Animation(string name, float duration) { Name = name; Duration = duration; }
	}

	public class SkeletonData
	{
		public List<Animation> Animations = new List<Animation>();

		// 한 줄에 하나: "animation NAME SECONDS [event NAME AT_SECONDS INT]..." ; 목록에 없는 애니메이션은 1 초.
		public static SkeletonData Parse(string text)
		{
			SkeletonData data = new SkeletonData();
			foreach (string line in (text ?? "").Split('\n'))
			{
				string[] w = line.Trim().Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
				if (w.Length < 3 || w[0] != "animation") continue;
				Animation anim = new Animation(w[1], float.Parse(w[2], CultureInfo.InvariantCulture));
				for (int i = 3; i + 3 < w.Length && w[i] == "event"; i += 4)
					anim.Events.Add(new Event(new EventData(w[i + 1]), float.Parse(w[i + 2], CultureInfo.InvariantCulture), int.Parse(w[i + 3])));
				data.Animations.Add(anim);
			}
			return data;
		}

		public Animation FindAnimation(string name)
		{
			Animation anim = Animations.Find(a => a.Name == name);
			if (anim == null)
			{
				anim = new Animation(name, 1f);
				Animations.Add(anim);
			}
			return anim;
		}
	}

	public class Attachment
	{
		public string Name;
		public Attachment(string name) { Name = name; }
	}

	public class RegionAttachment : Attachment
	{
		public float x, y, rotation, scaleX = 1, scaleY = 1;
		public RegionAttachment(string name) : base(name) { }

		// 정점 위치 계산은 그리기용이라 할 일이 없다.
		public void UpdateOffset() { }
	}

	public class Slot
	{
		public string Name;
		public Attachment attachment;
		public Slot(string name) { Name = name; }

		public Attachment Attachment
		{
			get { return attachment; }
			set { attachment = value; }
		}
	}

	public class Skeleton
	{
		public SkeletonData Data;
		public float r = 1, g = 1, b = 1;
		public string Skin = "default";
		Dictionary<string, Slot> mSlots = new Dictionary<string, Slot>();
		Dictionary<string, RegionAttachment> mSkinAttachments = new Dictionary<string, RegionAttachment>();

		public Skeleton(SkeletonData data) { Data = data; }

		// 자리 표시 스켈레톤은 슬롯 목록이 없어서, 찾는 이름의 슬롯을 처음 찾을 때 만든다 (스킨의 영역 첨부 하나를 가진다).
		public Slot FindSlot(string slotName)
		{
			Slot slot;
			if (!mSlots.TryGetValue(slotName, out slot))
			{
				slot = new Slot(slotName);
				slot.attachment = SkinAttachment(slotName, slotName);
				mSlots[slotName] = slot;
			}
			return slot;
		}

		public void SetSkin(string skinName)
		{
			Skin = skinName;
			SetSlotsToSetupPose();
		}

		public void SetSlotsToSetupPose()
		{
			foreach (Slot slot in mSlots.Values) slot.attachment = SkinAttachment(slot.Name, slot.Name);
		}

		public void SetAttachment(string slotName, string attachmentName)
		{
			FindSlot(slotName).attachment = attachmentName == null ? null : SkinAttachment(slotName, attachmentName);
		}

		// 스킨마다 (슬롯, 이름) 하나의 첨부: 같은 것을 다시 찾으면 같은 객체다.
		RegionAttachment SkinAttachment(string slotName, string attachmentName)
		{
			string key = Skin + "/" + slotName + "/" + attachmentName;
			RegionAttachment att;
			if (!mSkinAttachments.TryGetValue(key, out att))
			{
				att = new RegionAttachment(key);
				mSkinAttachments[key] = att;
			}
			return att;
		}
	}

	public class TrackEntry
	{
		public Animation Animation;
		public bool Loop;
		public float Time;

		public override string ToString() { return Animation.Name; }
	}

	public class AnimationState
	{
		public delegate void StartEndDelegate(AnimationState state, int trackIndex);
		public delegate void EventDelegate(AnimationState state, int trackIndex, Event e);
		public delegate void CompleteDelegate(AnimationState state, int trackIndex, int loopCount);

		public event StartEndDelegate Start;
		public event StartEndDelegate End;
		public event EventDelegate Event;
		public event CompleteDelegate Complete;

		SkeletonData mData;
		List<TrackEntry> mTracks = new List<TrackEntry>();

		public AnimationState(SkeletonData data) { mData = data; }

		public TrackEntry GetCurrent(int trackIndex)
		{
			return trackIndex < mTracks.Count ? mTracks[trackIndex] : null;
		}

		// 트랙의 애니메이션을 바꾼다: 앞의 것은 End, 새 것은 Start.
		public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
		{
			TrackEntry entry = new TrackEntry { Animation = mData.FindAnimation(animationName), Loop = loop };
			while (mTracks.Count <= trackIndex) mTracks.Add(null);
			if (mTracks[trackIndex] != null && End != null) End(this, trackIndex);
			mTracks[trackIndex] = entry;
			if (Start != null) Start(this, trackIndex);
			return entry;
		}

		public void Update(float delta)
		{
			for (int i = 0; i < mTracks.Count; ++i)
			{
				TrackEntry entry = mTracks[i];
				if (entry == null) continue;
				float last = entry.Time;
				entry.Time += delta;
				Advance(i, entry, last);
			}
		}

		// 지난 프레임 이후 지나간 이벤트와 완료(반복이면 매 바퀴)를 알린다; 콜백이 트랙을 바꾸면 멈춘다.
		void Advance(int index, TrackEntry entry, float last)
		{
			float duration = entry.Animation.Duration;
			float now = entry.Time;
			if (!entry.Loop || duration <= 0f)
			{
				if (!FireEvents(index, entry, last, Math.Min(now, duration + 0.0001f))) return;
				if (last < duration && now >= duration && Complete != null) Complete(this, index, 1);
				return;
			}
			int loopLast = (int)(last / duration), loopNow = (int)(now / duration);
			for (int loop = loopLast; loop <= loopNow; ++loop)
			{
				float from = Math.Max(last, loop * duration) - loop * duration;
				float to = Math.Min(now, (loop + 1) * duration) - loop * duration;
				if (!FireEvents(index, entry, from, to)) return;
				if (loop < loopNow && Complete != null)
				{
					Complete(this, index, loop + 1);
					if (mTracks[index] != entry) return;
				}
			}
		}

		bool FireEvents(int index, TrackEntry entry, float from, float to)
		{
			foreach (Event e in entry.Animation.Events)
			{
				if (e.Time < from || e.Time >= to) continue;
				if (Event != null) Event(this, index, e);
				if (mTracks[index] != entry) return false;
			}
			return true;
		}

		// 트랙마다 지금 애니메이션 이름 (게임이 Complete 에서 이것으로 어떤 애니메이션이 끝났는지 본다).
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			foreach (TrackEntry entry in mTracks)
			{
				if (entry == null) continue;
				if (sb.Length > 0) sb.Append(", ");
				sb.Append(entry.ToString());
			}
			return sb.Length == 0 ? "<none>" : sb.ToString();
		}
	}
}

namespace Spine.Unity
{
	// 이 런타임에서는 SkeletonAnimation 등이 전역에 있다; 네임스페이스만 있으면 된다.
	static class Namespace
	{
	}
}
