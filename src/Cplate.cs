using UnityEngine;

public class Cplate : MonoBehaviour {

    [SerializeField]
    private Renderer _renderer;

    [SerializeField]
    private Color _color = Color.black;

    private void Awake()
    {
        // Setting the colour through .material gives this renderer its own material instance, so
        // other objects sharing the material keep their colour.
        _renderer.material.color = _color;
    }

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
