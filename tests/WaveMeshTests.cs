/*
 * Tests WaveMesh with xUnit on a sprite built the same way the example builds it. Each test sets
 * fields or the transform, calls Start, then drives FixedUpdate after setting Time.time, and reads
 * the mesh from the transform's first child. Top keeps every fourth vertex, which is each quad's
 * first, and adds the third-from-last vertex to close the edge.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class WaveMeshTests {
	// A sprite made as the example makes it.
	static WaveMesh Wave(float width = 4) {
		var water = new GameObject("water");
		water.AddComponent<SpriteRenderer>().size = new Vector3(width, 1, 0);
		return water.AddComponent<WaveMesh>();
	}

	/// <summary>
	/// Only valid after Start, which creates the child that this reads.
	/// </summary>
	static Mesh MeshOf(WaveMesh wave) => wave.transform.GetChild(0).GetComponent<MeshFilter>().mesh;

	// The top edge after one step at the given time.
	static Vector3[] Top(WaveMesh wave, float time) {
		Time.time = time;
		wave.FixedUpdate();
		var vertices = MeshOf(wave).vertices;
		return vertices.Where((vertex, i) => i % 4 == 0).Append(vertices[^3]).ToArray();
	}

	[Fact]
	public void StartHidesSpriteBehindMeshChild() {
		var wave = Wave();
		var sprite = wave.GetComponent<SpriteRenderer>();
		sprite.color = new Color(1, 0, 0, 1);
		wave.Start();
		var child = wave.transform.GetChild(0);
		Assert.False(sprite.enabled);
		Assert.Equal("mesh", child.gameObject.name);
		Assert.Equal(4 * 4, MeshOf(wave).vertices.Length);
		var renderer = child.GetComponent<MeshRenderer>();
		Assert.Same(sprite.material, renderer.material);
		Assert.Equal(sprite.color, renderer.material.color);
	}

	[Fact]
	public void FixedUpdateFollowsSineTurnedWithObject() {
		var wave = Wave();
		wave.transform.rotation = Quaternion.AngleAxis(90, new Vector3(0, 0, 1));
		wave.Start();
		var top = Top(wave, 0.1f);
		for (var i = 0; i < 5; i++) {
			var y = Math.Sin(0.1 * -3 + i * Math.PI / 6) * 0.2 + 0.5 - 0.2;
			// A 90° turn about z maps (x, y) to (-y, x), so the expected height shows up as
			// negative x, and the point index shifted by 2 shows up as y.
			Assert.Equal(-y, top[i].x, 4);
			Assert.Equal(i - 2, top[i].y, 4);
		}
	}

	[Theory]
	[InlineData(WaveDirection.right, 1)]
	[InlineData(WaveDirection.left, -1)]
	public void DirectionDecidesWhichWayWaveTravels(WaveDirection direction, int shift) {
		var wave = Wave();
		wave.direction = direction;
		wave.Start();
		var before = Top(wave, 0);
		// The time the phase takes to move one point along.
		var after = Top(wave, Mathf.PI / 6 / 3);
		// i runs from 1 to 3 so that i - shift stays within the five points for both directions.
		for (var i = 1; i < 4; i++) Assert.Equal(before[i - shift].y, after[i].y, 4);
	}

	[Fact]
	public void SpriteColourReachesMesh() {
		var wave = Wave();
		wave.Start();
		var sprite = wave.GetComponent<SpriteRenderer>();
		sprite.color = new Color(0, 0, 1, 1);
		wave.FixedUpdate();
		Assert.Equal(sprite.color, wave.transform.GetChild(0).GetComponent<MeshRenderer>().material.color);
	}

	[Fact]
	public void SmoothChangeRebuildsMeshOnSameChild() {
		var wave = Wave();
		wave.transform.localScale = new Vector3(2, 1, 1);
		wave.Start();
		var old = MeshOf(wave);
		wave.smooth = 2;
		wave.FixedUpdate();
		// Scale 2 makes the sprite 8 wide, so 17 points and 16 quads.
		Assert.Equal(16 * 4, MeshOf(wave).vertices.Length);
		// Object's bool conversion is false once Destroy has run, so this checks that the old mesh
		// was destroyed.
		Assert.False(old);
	}

	[Fact]
	public void TroughsStopAtBottomEdge() {
		var wave = Wave();
		wave.amplitude = 3;
		wave.Start();
		// The minimum must be exactly -0.5, the bottom of a sprite 1 high centred on the object.
		Assert.Equal(-0.5f, Top(wave, 0).Min(point => point.y));
	}

	[Fact]
	public void NarrowSpriteKeepsTwoPoints() {
		var wave = Wave(0.2f);
		wave.Start();
		// Four vertices is one quad, so the 0.2-wide sprite still gets two points.
		Assert.Equal(4, MeshOf(wave).vertices.Length);
	}
}
