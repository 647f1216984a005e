/*
 * Database kinds. WebTool is the only member, and it keys IToolConfig's dictionaries.
 */
using GarriTec.Data.UnitEngine;

namespace GarriTec
{
	public enum DataBaseType
	{
		WebTool
	}

}
