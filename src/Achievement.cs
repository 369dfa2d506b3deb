/// <summary>
/// Holds one achievement linked to an object GUID. Its done state is read from SaveManager at
/// construction. ReportToAchievementManager forwards the name and GUID only once, and only if the
/// achievement is not already done and the GUID is not empty.
/// </summary>
public class Achievement
{
	public string name { get; private set; }
	
	public Achievement( string achName, string objectGUID )
	{
		_guid = objectGUID;
		_isAchDone = SaveManager.GetAchObjectState( objectGUID );
		name = achName;
	}

	public void ReportToAchievementManager()
	{
		if ( !_reported && !_isAchDone ) {
			_reported = true;
			if (_guid == string.Empty) {
				UnityEngine.Debug.Log ("Warning!! Achievement report failed: Guid: " + _guid);
				return;
			}
			SingleScript<AchievementsManager>.instance.UpdateAchievement( name, _guid );
		}
	}
	
	private bool 	_reported;
	private bool 	_isAchDone;
	private string 	_guid;
}
