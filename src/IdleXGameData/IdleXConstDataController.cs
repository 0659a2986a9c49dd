/*
 * Has only an Init method, which does nothing.
 */
using IdleXModel;

namespace IdleXGameData
{
	public class IdleXConstDataController
	{
		public void Init()
		{
		}
	}
}
