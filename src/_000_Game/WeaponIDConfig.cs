/*
 * Serializable entry pairing a numeric id and load path with a weapon asset.
 */
using System;

namespace _000_Game
{
	[Serializable]
	public class WeaponIDConfig
	{
		public string      nameEditorOnly;
		public string      loadPath;
		public int         id;
		public WeaponScriptable weapon;
	}
}
