///<summary>
/// This class is a placeholder because they iOS library built in mac crahes
/// During the initialization of the monoBehaviour. If we just have the library
/// we don't get the exception and dll created.
///</summary>
 
public class AirpushUnityPlugin  {
	public static void Test(){
	}
}
