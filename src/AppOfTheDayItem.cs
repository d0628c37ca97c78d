/// <summary>
/// Holds one promoted app read from a list line, with its weight and the cumulative range
/// WeightStart to WeightEnd used for the weighted pick.
/// </summary>
public class AppOfTheDayItem 
{

	public string Icon;
	public string PackageName;
	public string AppName;
	public string AppStoreID;
	public int Weight;
	
	public int WeightStart;
	public int WeightEnd;
	
	public AppOfTheDayItem(string icon, string packageName,string appName, string appStoreID,int weigth)
	{
		Icon = icon;
		PackageName = packageName;
		AppName = appName;
		AppStoreID = appStoreID;
		Weight = weigth;
	}
}
