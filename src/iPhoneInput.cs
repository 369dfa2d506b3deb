/*
 * Two static classes: device details preset to "PC", and touch input fields left unassigned at
 * declaration, with a lookup into the touches array.
 */
using UnityEngine;

public static class iPhoneSettings  {
	
  public static bool screenCanDarken = true;
  public static string uniqueIdentifier = "PC";
  public static string name = "PC";
  public static string model = "PC";
  public static string systemName = "PC";
  public static string systemVersion = "PC";
	 
}

public static class iPhoneInput {
  public static iPhoneTouch[] touches;
  public static int touchCount;
  public static bool multiTouchEnabled;
  public static iPhoneOrientation orientation;
	
  public static iPhoneTouch GetTouch(int index) {
    return touches[0];
  }
}
