/*
 * Defines an empty class with only a do-nothing constructor.
 */
namespace PlatformerEngine
{
	class Triggers
	{
		public Triggers()
		{
			
		}
	}
}
