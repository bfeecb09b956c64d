// The start: does the engine's part for one WaveMesh on a 4 by 1 sprite, set from name=value arguments
// as the inspector would, and prints the mesh's top edge after each of ten FixedUpdate steps.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
var water = new GameObject("water");
water.AddComponent<SpriteRenderer>().size = new Vector3(4, 1, 0);
var wave = water.AddComponent<WaveMesh>();
foreach (var argument in args) {
	var pair = argument.Split('=');
	var field = typeof(WaveMesh).GetField(pair[0]);
	field.SetValue(wave, field.FieldType.IsEnum ? Enum.Parse(field.FieldType, pair[1]) : float.Parse(pair[1]));
}
wave.Start();
var filter = wave.transform.GetChild(0).GetComponent<MeshFilter>();
for (var step = 0; step < 10; step++) {
	Time.time = step * 0.02f;
	wave.FixedUpdate();
	// Each quad's first vertex is a top point; the last quad's second vertex closes the edge.
	var vertices = filter.mesh.vertices;
	var top = vertices.Where((vertex, i) => i % 4 == 0).Append(vertices[^3]);
	Console.WriteLine($"{Time.time:0.00} " + string.Join(" ", top.Select(point => $"({point.x:0.00},{point.y:0.00})")));
}
