/*
 * Declares an empty behaviour deriving from CachedMonoBehaviour, with no members.
 */
using UnityEngine;

namespace AIHelpers
{
	public class NavMeshTest : CachedMonoBehaviour {
	}
}
