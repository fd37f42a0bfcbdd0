// Stand-in for the SELLEVAN SDK's user record (SELLEVAN.User.User).
namespace SELLEVAN.User
{
	public class User
	{
		public User(long userId)
		{
			this.userId = userId;
		}

		public long userId { get; private set; }
	}
}
