/*
 * On click, sets the localization manager's current language to _Language, but only if the manager
 * reports having it.
 */
using UnityEngine;

namespace I2.Loc
{
	[AddComponentMenu("I2/Localization/SetLanguage")]
	public class SetLanguage : MonoBehaviour
	{
		public string _Language;

		public void OnClick () { ApplyLanguage(); }

		public void ApplyLanguage()
		{
			if (I2.Loc.LocalizationManager.HasLanguage (_Language, true, true)) 
			{
				I2.Loc.LocalizationManager.CurrentLanguage = _Language;
			}
		}
	}
}
