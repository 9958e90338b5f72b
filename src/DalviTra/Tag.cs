/*
 * Holds a name paired with a count that starts at zero.
 */
namespace DalviTra
{
	class Tag
	{
		public string Name;
		public int Count = 0;
	}

}
