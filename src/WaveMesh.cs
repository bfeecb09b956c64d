/*
 * Replaces a sprite with a generated mesh whose top edge is an animated sine wave. Start measures
 * the sprite's unrotated bounds, disables its renderer, resets scale to one and builds a strip of
 * quads, one between each pair of neighbouring sample points. FixedUpdate recomputes the sample
 * points every step and rewrites the vertices in place. Changing smooth at runtime destroys the
 * mesh and reruns Start, which reuses the existing child object.
 */
using UnityEngine;

[System.Serializable]
public enum WaveDirection {
	right,
	left,
}
	
[System.Serializable]
public class WaveMesh : MonoBehaviour {
	
	[Range(0.1f,3.0f)]
	public float amplitude = 0.2f;
	[Range(1,30)]
	public float period = 6.0f;
	[Range(1,30)]
	public float speed = 3.0f;
	[Range(0.2f,6)]
	public float smooth = 1.0f;
	public WaveDirection direction = WaveDirection.right;
	
	private int count;
	private Mesh mesh;
	private GameObject meshObject;
	
	private float width, height;
	private float originalSmooth;
	private Color originalColor;
	private SpriteRenderer spriteRenderer;
	private Vector3 originalScale;

	private bool isNew;
	
	public void Start () {
		// Rotation is cleared so the bounds give the unrotated size, then restored.
		Quaternion rot = transform.rotation;
		transform.rotation = Quaternion.identity;
		Renderer renderer = GetComponent<Renderer>();
		width = renderer.bounds.size.x;
		height = renderer.bounds.size.y;
		transform.rotation = rot;
		renderer.enabled = false;
		spriteRenderer = GetComponent<SpriteRenderer>();
		// Sample points across the width, at least 2 so there is one quad; width 4 and smooth 1
		// give 5 points and 4 quads.
		count = (int)Mathf.Max(width * smooth+1, 2);
		originalScale = transform.localScale;
		// The measured size already includes scale, so scale is reset to avoid applying it twice.
		transform.localScale = new Vector3(1,1,1);

		isNew = true;

		var vertices = new Vector3[(count-1)*4];
		var uvs = new Vector2[(count-1)*4];
		var triangles = new int[(count-1)*6];
		for (var i = 0; i < count-1; i++){
			vertices[(i*4)+0] = new Vector3(0,0,transform.position.z);
			vertices[(i*4)+1] = new Vector3(0,0,transform.position.z);
			vertices[(i*4)+2] = new Vector3(0,0,transform.position.z);
			vertices[(i*4)+3] = new Vector3(0,0,transform.position.z);

			uvs[(i*4)+0] = new Vector2(0,1);
			uvs[(i*4)+1] = new Vector2(1,1);
			uvs[(i*4)+2] = new Vector2(0,0);
			uvs[(i*4)+3] = new Vector2(1,0);
			
			// Each quad is two triangles: top-left, top-right, bottom-right, then bottom-right,
			// bottom-left, top-left.
			triangles[(i*6)+0] = (i*4)+0;
			triangles[(i*6)+1] = (i*4)+1;
			triangles[(i*6)+2] = (i*4)+3;
			triangles[(i*6)+3] = (i*4)+3;
			triangles[(i*6)+4] = (i*4)+2;			
			triangles[(i*6)+5] = (i*4)+0;			
		} 
		mesh = new Mesh();
		mesh.vertices = vertices;
		mesh.uv = uvs;
		mesh.triangles = triangles;
		
		// When rerun from FixedUpdate, the child keeps its renderer and only receives the new
		// mesh.
		if (!meshObject){
			meshObject = new GameObject("mesh");
			meshObject.transform.position = transform.position;
			meshObject.transform.parent = transform;
			var meshFilter = meshObject.AddComponent<MeshFilter>();
			meshFilter.mesh = mesh;
			var meshRenderer = meshObject.AddComponent<MeshRenderer>();
			meshRenderer.material = spriteRenderer.material;
			meshRenderer.material.color = spriteRenderer.color;
		} else {
			meshObject.GetComponent<MeshFilter>().mesh = mesh;
		}
		originalColor = spriteRenderer.color;
		originalSmooth = smooth;

	}
	
	public void FixedUpdate () {
		if (originalSmooth != smooth) {
			Destroy(mesh);
			// Restoring the scale lets Start measure the same bounds again.
			transform.localScale=originalScale;
			Start();
			return;
		}
		if (originalColor != spriteRenderer.color){
			var color = spriteRenderer.color;
			var meshR = meshObject.GetComponent<MeshRenderer>();
			meshR.material.color = color;
		}
		// Equals amplitude, so subtracting it keeps wave peaks exactly at the top edge.
		var crest = Mathf.Sin(Mathf.PI/2) * amplitude;
		var speed = direction == WaveDirection.right ? -this.speed : this.speed;
		var points = new Vector2[count];
		for (var i = 0; i < count; i++) {
			// With higher smooth there are more points per unit of width, so the phase step
			// shrinks to keep the same wavelength.
			var y = Mathf.Sin(Time.time*speed+ i*Mathf.PI/period/smooth)*amplitude + height/2-crest;
			points[i] = new Vector2(i*width/(count-1)-width/2,Mathf.Max(y,-height/2));
		}
		var vertices = new Vector3[(count-1)*4];
		for (var i = 0; i < count-1; i++) {
		vertices[(i*4)+0] = new Vector3(points[i].x,points[i].y,transform.position.z);
		vertices[(i*4)+1] = new Vector3(points[i+1].x,points[i+1].y,transform.position.z);
		vertices[(i*4)+2] = new Vector3(points[i].x,-height/2,transform.position.z);		
		vertices[(i*4)+3] = new Vector3(points[i+1].x,-height/2,transform.position.z);
		}
		for (var i = 0; i < vertices.Length; i++) vertices[i] = transform.TransformDirection(vertices[i]);
		mesh.vertices = vertices;
		if (isNew) {
			isNew=false;
			mesh.RecalculateBounds(); // Needed or sometimes doesn't render
		}
	}
}
