/*
 * Builds a straight platform from this object's position to Dest_Position at start: two end
 * sprites as children, an edge collider, and a line renderer drawing with its own copy of
 * Line_Material. With Traps set, the edge is a trigger tagged Death; otherwise it is solid and
 * tagged Ground. While Material_Offset_Speed is nonzero, Update scrolls the texture, and a ground
 * line pushes a touching player along its direction.
 */
using UnityEngine;

[System.Serializable]
public class TLine_Object : MonoBehaviour {	
	public bool Traps;
	public Sprite Connect_Sprite;
	[Range(0.25f, 2f)] public float Connect_Size = 0.25f;	
	public bool Add_Connect_Collider_Flag;

	[Range(-1, 1)] public float Material_Offset_Speed;
	public Material Line_Material;
	
	private GameObject FConnectA;
	private GameObject FConnectB;
	private Material FLine_Material;
	
	[SerializeField] public Vector3 Dest_Position = Vector3.zero;
	
	void Start () {
		var _size = Connect_Size;
		var _width = Connect_Sprite.textureRect.width;
		var _height = Connect_Sprite.textureRect.height;
		
		// Scale is inversely proportional to the sprite's longer side: a 200 x 100 pixel sprite
		// with Connect_Size 0.5 gets (100 / 200) * 0.5 = 0.25.
		if (_width > _height) {
			_size = (100.0f / _width) * _size;
		} else {
			_size = (100.0f / _height) * _size;
		}
		
		FConnectA = new GameObject();
		var _spr1 = FConnectA.AddComponent<SpriteRenderer>();		
		_spr1.sprite = Connect_Sprite;
		FConnectA.transform.SetParent(transform);
		FConnectA.transform.position = transform.position;
		FConnectA.transform.localScale = (Vector3.one * _size);
		
		if (Add_Connect_Collider_Flag) {
			FConnectA.AddComponent<PolygonCollider2D>();
		}
		
		FConnectB = new GameObject();
		var _spr2 = FConnectB.AddComponent<SpriteRenderer>();		
		_spr2.sprite = Connect_Sprite;
		FConnectB.transform.SetParent(transform);
		FConnectB.transform.localPosition = Dest_Position;
		FConnectB.transform.localScale = (Vector3.one * _size);
		if (Add_Connect_Collider_Flag) {
			FConnectB.AddComponent<PolygonCollider2D>();
		}
		
		var _col = gameObject.AddComponent<EdgeCollider2D>();
		// End A sits at the parent's position, so the edge runs from the local origin to
		// Dest_Position.
		_col.points = new Vector2[2] { FConnectA.transform.localPosition, FConnectB.transform.localPosition };
		
		if (Traps) {
			gameObject.tag = "Death";
			_col.isTrigger = true;
		} else {
			gameObject.tag = "Ground";
			_col.isTrigger = false;
		}
		
		var _line = gameObject.AddComponent<LineRenderer>();
		FLine_Material = new Material(Line_Material);
		_line.material = FLine_Material;
		var _fx = Vector3.Distance(FConnectA.transform.position, FConnectB.transform.position);
		// The texture repeats twice per world unit, so a 3 unit line tiles it 6 times.
		FLine_Material.SetTextureScale("_MainTex", new Vector2(_fx * 2, 1));
		_line.useWorldSpace = false;
		_line.SetWidth(0.25f, 0.25f);
		_line.SetPositions(new Vector3[2] { FConnectA.transform.localPosition, FConnectB.transform.localPosition });
	}
	
	void Update() {
		if (Material_Offset_Speed != 0) {
			var _offset = FLine_Material.GetTextureOffset("_MainTex");
			var _x = Time.time * -Material_Offset_Speed * 10;				
			FLine_Material.SetTextureOffset("_MainTex", new Vector2(_x, 0));
		}
	}
	
	void FixedUpdate() {
	}
	
	void OnDestroy() {
		// The material copy made in Start belongs to this component and is destroyed with it.
		Destroy(FLine_Material);
	}
	
	void OnCollisionStay2D(Collision2D collision){
		if (!Traps && Material_Offset_Speed != 0) {
			if (collision.gameObject.tag == "Player") {
				TPlayer.Instance.Rigidbody2D.AddForce(Dest_Position.normalized * Material_Offset_Speed * 50);
			}
		}
	}
}
