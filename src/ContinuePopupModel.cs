/// <summary>
/// Carries the balance, the cost and the confirm and cancel callbacks for the continue popup; all
/// are set once in the constructor, other classes can only read them, and the scene is fixed to the
/// continue popup scene.
/// </summary>
public class ContinuePopupModel : BridaFen.MVP.PopupModel
{
	public ContinuePopupModel(int balance, int cost, System.Action onConfirm, System.Action onCancel)
	{
		scene = BridaFen.MVP.SceneName.ContinuePopupScene;
		Balance = balance;
		Cost = cost;
		ConfirmAction = onConfirm;
		CancelAction = onCancel;
	}

	public int Balance
	{
		get;
		private set;
	}

	public int Cost
	{
		get;
		private set;
	}

	public System.Action ConfirmAction
	{
		get;
		private set;
	}

	public System.Action CancelAction
	{
		get;
		private set;
	}
}
