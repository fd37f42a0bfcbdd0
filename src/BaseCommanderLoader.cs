using UnityEngine;
using BridaFen.Common;
using ThriftMasterData;

/// <summary>
/// Shows one commander: Load (or setting CommanderId) looks the commander up in the master data
/// and hands it to the subclass's ProcessLoad. A commander id set in the inspector loads on Start.
/// </summary>
public abstract class BaseCommanderLoader : MonoBehaviour
{
	[SerializeField]
	protected int commanderId;

	protected Character commanderInfo;

	public int CommanderId
	{
		get { return commanderId; }
		set
		{
			commanderId = value;
			Load();
		}
	}

	private void Start()
	{
		if (commanderId > 0 && commanderInfo == null)
		{
			Load();
		}
	}

	/// <summary>
	/// An id that is not in the master data loads nothing.
	/// </summary>
	public void Load()
	{
		commanderInfo = AssignCharacterInfo();
		if (commanderInfo != null)
		{
			ProcessLoad();
		}
	}

	public void SetAndLoad(int id)
	{
		CommanderId = id;
	}

	protected virtual Character AssignCharacterInfo()
	{
		return SuperNovaModelManager.Instance.Get<MasterData>().Character.TryGetValue(commanderId, null);
	}

	protected abstract void ProcessLoad();
}
