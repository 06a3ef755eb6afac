// Stand-ins for third-party renderer effects. Nothing is rendered here: they keep only the members
// the game's scripts set.
using UnityEngine;

public class SepiaToneEffect : MonoBehaviour { }

public class FastBloom : MonoBehaviour
{
	public float intensity;
}

public class AntialiasingAsPostEffect : MonoBehaviour { }

public class SSAOEffect : MonoBehaviour { }

public class SM_MoveThisAdv : MonoBehaviour { }
