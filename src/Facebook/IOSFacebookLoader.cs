/*
 * Supplies the iOS Facebook implementation, adding a new GameObject for it when needed.
 */
using UnityEngine;

using Facebook;

namespace Facebook
{
	public class IOSFacebookLoader : FB.CompiledFacebookLoader
	{
		protected override IFacebook fb
		{
			get
			{
				return FBComponentFactory.GetComponent<IOSFacebook>(IfNotExist.AddNewGameObject);
			}
		}
	}
}
