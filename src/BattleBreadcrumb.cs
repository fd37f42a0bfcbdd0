/*
 * Gathers per-battle telemetry: character selections, skill uses and skill cut-ins, each kept as
 * parallel lists of ids and UTC time strings, plus frame-time and heap anomaly timestamps with
 * their counts, a background id, a start time and a mean frame time. JsonName attributes map each
 * property to the JSON key it is serialized under by JsonFx. StartRecording stamps the start time,
 * the Record methods append or overwrite values, and Reset empties the lists and zeroes the counts
 * but leaves BackgroundId, StartTimeStamp and MeanFrameTime as they were.
 */
using System.Collections.Generic;
using Pathfinding.Serialization.JsonFx;

public class BattleBreadcrumb
{
    /// <summary>
    /// Every list and nested breadcrumb is created here, so the Record and Reset methods can append
    /// and clear without null checks; BackgroundId and StartTimeStamp start as null and
    /// MeanFrameTime as 0.
    /// </summary>
    public BattleBreadcrumb()
    {
        this.CharacterSelect = new CharacterIdBreadcrumb();
        this.Skills = new SkillIdBreadcrumb();
        this.SkillCutins = new CharacterIdBreadcrumb();
        this.FrameTimeAnomalies = new List<string>();
        this.HeapAnomalies = new List<string>();
        this.FrameTimeAnomalyCount = 0;
        this.HeapAnomalyCount = 0;
    }

    [JsonName("charSelect")]
    public CharacterIdBreadcrumb CharacterSelect
    {
        get;
        set;
    }

    [JsonName("skills")]
    public SkillIdBreadcrumb Skills
    {
        get;
        set;
    }

    [JsonName("skillCutin")]
    public CharacterIdBreadcrumb SkillCutins
    {
        get;
        set;
    }

    [JsonName("frameTimeAnomalies")]
    public List<string> FrameTimeAnomalies
    {
        get;
        set;
    }

    [JsonName("heapAnomalies")]
    public List<string> HeapAnomalies
    {
        get;
        set;
    }

    [JsonName("frameTimeAnomalyCount")]
    public int FrameTimeAnomalyCount
    {
        get;
        set;
    }

    [JsonName("heapAnomalyCount")]
    public int HeapAnomalyCount
    {
        get;
        set;
    }

    [JsonName("backgroundId")]
    public string BackgroundId
    {
        get;
        set;
    }

    [JsonName("startTimeStamp")]
    public string StartTimeStamp
    {
        get;
        set;
    }

    [JsonName("meanFrameTime")]
    public float MeanFrameTime
    {
        get;
        set;
    }

    /// <summary>
    /// Only sets the start time; entries recorded earlier are kept until Reset is called.
    /// </summary>
    public void StartRecording()
    {
        this.StartTimeStamp = BBUtils.BuildCurrentUtcTimeString();
    }

    public void Reset()
    {
        // Lists are cleared in place, so the same list objects stay referenced by the properties.
        this.CharacterSelect.Clear();
        this.Skills.Clear();
        this.SkillCutins.Clear();
        this.FrameTimeAnomalies.Clear();
        this.HeapAnomalies.Clear();
        this.FrameTimeAnomalyCount = 0;
        this.HeapAnomalyCount = 0;
    }

    public void RecordFrameTimeAnomaly()
    {
        this.FrameTimeAnomalies.Add(BBUtils.BuildCurrentUtcTimeString());
        // The count is taken from the list length, so after three calls it is 3; it only catches
        // up with a list swapped in through the setter on the next call.
        this.FrameTimeAnomalyCount = this.FrameTimeAnomalies.Count;
    }

    public void RecordHeapAnomaly()
    {
        this.HeapAnomalies.Add(BBUtils.BuildCurrentUtcTimeString());
        this.HeapAnomalyCount = this.HeapAnomalies.Count;
    }

    public void RecordBackgroundId(string bgId)
    {
        this.BackgroundId = bgId;
    }

    public void RecordMeanFrameTime(float meanFrameTime)
    {
        this.MeanFrameTime = meanFrameTime;
    }

    /// <summary>
    /// The timestamp comes from BBUtils at the moment of the call, so entries are in call order.
    /// </summary>
    public void RecordCharacterSelect(int characterId)
    {
        this.CharacterSelect.AddBreadcrumb(characterId, BBUtils.BuildCurrentUtcTimeString());
    }

    public void RecordSkillUse(int skillId)
    {
        this.Skills.AddBreadcrumb(skillId, BBUtils.BuildCurrentUtcTimeString());
    }

    public void RecordSkillCutin(int charId)
    {
        this.SkillCutins.AddBreadcrumb(charId, BBUtils.BuildCurrentUtcTimeString());
    }

    /// <summary>
    /// CharId and TimeStamp are parallel lists: index i of one pairs with index i of the other, and
    /// AddBreadcrumb and Clear change both so their lengths stay equal. Used for both character
    /// selection and skill cut-ins.
    /// </summary>
    public class CharacterIdBreadcrumb
    {
        public CharacterIdBreadcrumb()
        {
            this.CharId = new List<int>();
            this.TimeStamp = new List<string>();
        }

        [JsonName("charId")]
        public List<int> CharId
        {
            get;
            set;
        }

        [JsonName("timeStamp")]
        public List<string> TimeStamp
        {
            get;
            set;
        }

        public void Clear()
        {
            this.CharId.Clear();
            this.TimeStamp.Clear();
        }

        public void AddBreadcrumb(int charId, string timeStamp)
        {
            this.CharId.Add(charId);
            this.TimeStamp.Add(timeStamp);
        }
    }

    /// <summary>
    /// Same paired-list layout as CharacterIdBreadcrumb, but the ids are written under the JSON key
    /// skillId.
    /// </summary>
    public class SkillIdBreadcrumb
    {
        public SkillIdBreadcrumb()
        {
            this.SkillId = new List<int>();
            this.TimeStamp = new List<string>();
        }

        [JsonName("skillId")]
        public List<int> SkillId
        {
            get;
            set;
        }

        [JsonName("timeStamp")]
        public List<string> TimeStamp
        {
            get;
            set;
        }

        public void Clear()
        {
            this.SkillId.Clear();
            this.TimeStamp.Clear();
        }

        public void AddBreadcrumb(int skillId, string timeStamp)
        {
            this.SkillId.Add(skillId);
            this.TimeStamp.Add(timeStamp);
        }
    }
}
