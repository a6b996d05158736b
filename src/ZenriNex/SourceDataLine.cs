/*
 * Gives OutputDataLine a second name with no added behaviour.
 */
namespace QuaviNor.ZenriNex
{
	public class SourceDataLine : OutputDataLine
	{
	}
}
