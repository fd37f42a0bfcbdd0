/// <summary>
/// The stage just completed, kept in the model store while the results and follow-up scenes run.
/// </summary>
public class LastStageCompleted
{
    public int Id;
}
