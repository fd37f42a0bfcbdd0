// Stand-in for Unity Test Tools (namespace UnityTest): the result-state type that the game's
// ITestResult names. Nothing reads its values here.
namespace UnityTest
{
	public enum TestResultState { }
}
