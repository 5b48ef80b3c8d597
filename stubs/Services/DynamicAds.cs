// Stands in for ootii's DynamicAds (a house-advert component fed by an ad server): the server is not here, so it loads nothing.
using UnityEngine;

namespace com.ootii.DynamicAds
{
	public class DynamicAds : MonoBehaviour
	{
		public string appPromoPackage;
		public string url;

		public void Start()
		{
		}
	}
}
