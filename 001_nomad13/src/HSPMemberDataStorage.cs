/*
 * Declares callbacks for loading, saving and removing member data. Loaded data arrives as a
 * string-to-string dictionary.
 */
using System.Collections.Generic;

public class HSPMemberDataStorage
{
	public interface HSPLoadMemberDataCB
	{
		void OnMemberDataLoad(Dictionary<string, string> loadedData, HSPResult result);
	}

	public interface HSPSaveMemberDataCB
	{
		void OnMemberDataSave(HSPResult result);
	}

	public interface HSPRemoveMemberDataCB
	{
		void OnMemberDataRemove(HSPResult result);
	}
}
