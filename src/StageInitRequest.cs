/*
 * Request body for starting a stage, serialized by Newtonsoft.Json with the snake_case keys below.
 * The alt mode enum is sent as its integer value, and options defaults to null.
 */
using Newtonsoft.Json;

public class StageInitRequest
{
	public StageInitRequest(long stageId, int difficulty, Const.StageAltModeType altMode, object options = null)
	{
		StageId = stageId;
		Difficulty = difficulty;
		AltModeId = (int)altMode;
		Options = options;
	}
	
	[JsonProperty("stage_id")]
	public long StageId { get; private set; }
	[JsonProperty("difficulty")]
	public int Difficulty { get; private set; }
	[JsonProperty("stage_alt_mode")]
	public int AltModeId { get; private set; }
	[JsonProperty("options")]
	public object Options { get; private set; }
}
