using UnityEngine;

public class UniqueID : MonoBehaviour {
	private string currentID;
	
	void Start () {

		//Gen full 128bit ID using hex representation.
		currentID = GenUniqueID();
	
	}

	/// <summary>
	/// Returns null if called before Start has run.
	/// </summary>
	public string GetID() {

		//Hands back our ID.
		return currentID;

	}

	string GenUniqueID() {

		string idString = string.Empty;
		byte[] byteArray = new byte[16];

		//This method generates the unique ID from 16 randomly genned bytes.
		//Each byte is converted to hex and then appended to the ID string.
		
		for(int x = 0; x < 16; x++){
			// Range with int arguments excludes the max, so 0..255 covers every byte value; a max
			// of 255 would never produce 0xFF.
			byteArray[x] = (byte)UnityEngine.Random.Range(0,256);
			// "X" gives one digit below 16, so padding keeps two per byte, e.g. 10 becomes "0A",
			// giving 32 characters.
			idString += byteArray[x].ToString("X").PadLeft(2, '0');	
		}

		return idString;
	}
	
}
