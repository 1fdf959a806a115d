/*
 * Static wrappers that send fixed analytics event names, with null extra data, through AdControl's
 * UMStatistics.
 */
using UnityEngine;
using Util;


public class MUmeng  {
  	  
	public static void Level_up()
		{
			 Singleton<AdControl>.Instance.UMStatistics("level_up", null);
		
		}
		
		public static void Car_up()
		{
			Singleton<AdControl>.Instance.UMStatistics("car up",null);
		}
       

}
