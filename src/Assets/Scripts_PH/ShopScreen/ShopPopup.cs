using System.Xml;
using UnityEngine;

// The shop popup: a ShopPackage for each package of the package configuration, in a row.
public class ShopPopup : MessagePopup
{
	[SerializeField]
	private ShopPackage packagePrefab;
	[SerializeField]
	private Transform packageList;

	public override void SetupPopUp(PopupHandler pHandler, Definition pDef)
	{
		base.SetupPopUp(pHandler, pDef);
		int count = Manager.PackageConfig.DefParser.GetTotalChildren();
		int i = 0;
		foreach (XmlElement element in Manager.PackageConfig.DefParser.Children())
		{
			ShopPackage package = (ShopPackage)Instantiate(packagePrefab);
			package.transform.parent = packageList;
			package.transform.localPosition = new Vector3((i++ - (count - 1) / 2f) * 200f, 0, 0);
			package.SetupPackage(element.GetAttribute("key"));
		}
	}
}
