/*
 * Declares an empty class with no members or behavior.
 */
using UnityEngine;

namespace DentedPixel
{
	public class LeanDummy
	{
	}
}
