/// <summary>
/// Adds nothing to CharacterDetailModel; only its type sets it apart.
/// </summary>
public class TrainDetailModel : CharacterDetailModel
{
}
