/*
 * Component exposing a public parameterless Quit method that takes no action.
 */
using UnityEngine;

namespace _000_Game
{
	public class GameQuit : MonoBehaviour
	{
		public void Quit()
		{
		}
	}
}
