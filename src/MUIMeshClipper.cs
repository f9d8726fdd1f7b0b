/*
 * Clips a triangle mesh with UVs to an axis-aligned rectangle in the x/y plane and replaces the
 * caller's vertex, UV and index arrays with the result. Clip builds a connected model in the mesh
 * field, where neighbouring triangles share ClipEdge objects, then cuts it by four planes in turn.
 * Each pass hides the vertices outside, drops or shortens edges, and closes cut faces with a new
 * edge. ConvertToMesh then keeps the visible vertices, orders each face's edges into a loop wound
 * like the original triangle, and fan-triangulates it. The mesh field is rebuilt on every Clip
 * call.
 */
using UnityEngine;
using System.Collections.Generic;

public class MUIMeshClipper
{
	/// <summary>
	/// Vertices closer to a plane than this count as lying on it and get distance 0.
	/// </summary>
	private const float EPSILON = 0.00001f;

	// inner util classes
	private class ClipVert
	{
		public Vector3 point;
		public Vector2 uv;
		public float distance;
		/// <summary>
		/// Counts how many visible edges of the face being examined end at this vertex, and is
		/// reset and filled by ProcessFaces and GetOpenPolyline.
		/// </summary>
		public int occurs = 0;
		public bool visible = true;
	}

	private class ClipEdge
	{
		public ClipVert[] verts = new ClipVert[2];
		public List<ClipFace> faces = new List<ClipFace>();
		public bool visible = true;
	}

	private class ClipFace
	{
		public Vector3 normal;
		public List<ClipEdge> edges = new List<ClipEdge>();
		public bool visible = true;
	}

	private class ClipMesh
	{
		public List<ClipVert> verts = new List<ClipVert>();
		public List<ClipEdge> edges = new List<ClipEdge>();
		public List<ClipFace> faces = new List<ClipFace>();
	}

	private ClipMesh mesh;

	public MUIMeshClipper()
	{
	}

	/// <summary>
	/// uvs must have at least as many entries as vertices, and indices is read three at a time with
	/// any remainder ignored.
	/// </summary>
	public void Clip(ref Vector3[] vertices, ref Vector2[] uvs, ref int[] indices, 
			float leftLimit, float topLimit, float rightLimit, float bottomLimit)
	{
		// init clip mesh
		mesh = new ClipMesh();
		ClipVert vert;
		for (int i = 0; i < vertices.Length; ++i)
		{
			vert = new ClipVert();
			vert.point = vertices[i];
			vert.uv = uvs[i];
			mesh.verts.Add(vert);
		}

		// setup edges and faces, if needed
		Dictionary<KeyValuePair<int, int>, ClipEdge> map = new Dictionary<KeyValuePair<int, int>, ClipEdge>();
		int numFaces = indices.Length / 3;
		for (int i = 0; i < numFaces; ++i)
		{
			int iv0 = indices[i * 3 + 0];
			int iv1 = indices[i * 3 + 1];
			int iv2 = indices[i * 3 + 2];

			ClipVert v0 = mesh.verts[iv0];
			ClipVert v1 = mesh.verts[iv1];
			ClipVert v2 = mesh.verts[iv2];

			KeyValuePair<int, int> e0Key = new KeyValuePair<int, int>(iv0, iv1);
			KeyValuePair<int, int> e1Key = new KeyValuePair<int, int>(iv1, iv2);
			KeyValuePair<int, int> e2Key = new KeyValuePair<int, int>(iv2, iv0);

			ClipEdge edge0;
			if (!map.TryGetValue(e0Key, out edge0))
			{
				edge0 = new ClipEdge();
				edge0.verts[0] = v0;
				edge0.verts[1] = v1;
				map.Add(e0Key, edge0);
				map.Add(new KeyValuePair<int, int>(iv1, iv0), edge0);
				mesh.edges.Add(edge0);
			}
			ClipEdge edge1;
			if (!map.TryGetValue(e1Key, out edge1))
			{
				edge1 = new ClipEdge();
				edge1.verts[0] = v1;
				edge1.verts[1] = v2;
				map.Add(e1Key, edge1);
				map.Add(new KeyValuePair<int, int>(iv2, iv1), edge1);
				mesh.edges.Add(edge1);
			}
			ClipEdge edge2;
			if (!map.TryGetValue(e2Key, out edge2))
			{
				edge2 = new ClipEdge();
				edge2.verts[0] = v2;
				edge2.verts[1] = v0;
				map.Add(e2Key, edge2);
				map.Add(new KeyValuePair<int, int>(iv0, iv2), edge2);
				mesh.edges.Add(edge2);
			}

			ClipFace face = new ClipFace();
			face.edges.Add(edge0);
			face.edges.Add(edge1);
			face.edges.Add(edge2);

			edge0.faces.Add(face);
			edge1.faces.Add(face);
			edge2.faces.Add(face);

			// Repeating v0 closes the loop that GetNormal sums over, and this normal is kept so
			// GetOrderedFaces can restore the original winding.
			face.normal = GetNormal(
					new List<ClipVert> { v0, v1, v2, v0 });

			mesh.faces.Add(face);
		}

		// do clipping
		Plane[] planes = new Plane[4];
		// Signed distance is computed as dot(normal, point) - distance, so these planes keep x
		// between leftLimit and rightLimit and y between bottomLimit and topLimit. With leftLimit
		// 2, a vertex at x = 1 gets distance -1 and is hidden.
		planes[0] = new Plane(new Vector3(1, 0, 0), leftLimit);
		planes[1] = new Plane(new Vector3(-1, 0, 0), -rightLimit);
		planes[2] = new Plane(new Vector3(0, 1, 0), bottomLimit);
		planes[3] = new Plane(new Vector3(0, -1, 0), -topLimit);
		for (int i = 0; i < planes.Length; ++i)
		{
			ClipByPlane(planes[i]);
		}

		// finally convert mesh
		List<Vector3> vertexList;
		List<Vector2> uvList;
		List<int> indexList;
		ConvertToMesh(out vertexList, out uvList, out indexList);
		vertices = vertexList.ToArray();
		uvs = uvList.ToArray();
		indices = indexList.ToArray();
	}

	/// <summary>
	/// Clips the mesh by a specific plane.
	/// </summary>
	/// <returns>0 for clipped, 1 for fully accepted, -1 full clipped.</returns>
	private int ClipByPlane(Plane plane)
	{
		// When no visible vertex lies outside, or none lies inside, the edge and face passes are
		// skipped for this plane.
		int result = ProcessVertices(plane);
		if (result == 1)
		{
			return 1; // completely accepted
		}
		else if (result == -1)
		{
			return -1; // completely clipped
		}

		ProcessEdges();
		ProcessFaces();

		return 0; // clipped
	}

	private int ProcessVertices(Plane plane)
	{
		int numPositive = 0;
		int numNegative = 0;

		// go through the vertices, testing the distance
		for (int i = 0; i < mesh.verts.Count; ++i)
		{
			if (mesh.verts[i].visible)
			{
				mesh.verts[i].distance = Vector3.Dot(plane.normal, mesh.verts[i].point) - plane.distance;
				if (mesh.verts[i].distance >= MUIMeshClipper.EPSILON)
				{
					++numPositive; // positive side of the plane
				}
				else if (mesh.verts[i].distance <= -MUIMeshClipper.EPSILON)
				{
					++numNegative; // negative side of plane, disable the vertex
					// Hidden vertices are skipped by later planes and left out of the output.
					mesh.verts[i].visible = false;
				}
				else
				{
					// on plane
					mesh.verts[i].distance = 0.0f; // ensure 0
				}
			}
		}

		if (numNegative == 0)
		{
			return 1; // no vertices on the negative side, accepted
		}
		else if (numPositive == 0)
		{
			return -1; // no vertices on the positive side, clipped
		}

		return 0;
	}

	/// <summary>
	/// New vertices are added as visible, and the next plane's ProcessVertices measures them.
	/// </summary>
	private void ProcessEdges()
	{
		for (int i = 0; i < mesh.edges.Count; ++i)
		{
			if (mesh.edges[i].visible)
			{
				// find out our dist
				float v0dist = mesh.edges[i].verts[0].distance;
				float v1dist = mesh.edges[i].verts[1].distance;

				// An edge with both ends outside or on the plane is removed from its faces, and a
				// face left with no edges is hidden.
				if (v0dist <= 0.0f && v1dist <= 0.0f)
				{
					// disable
					for (int j = 0; j < mesh.edges[i].faces.Count; ++j)
					{
						mesh.edges[i].faces[j].edges.Remove(mesh.edges[i]);
						if (mesh.edges[i].faces[j].edges.Count == 0)
						{
							mesh.edges[i].faces[j].visible = false;
						}
					}
					mesh.edges[i].visible = false;
				}
				else if (v0dist >= 0.0f && v1dist >= 0.0f)
				{
					// keep, nothing to do
				}
				else
				{
					// tweak one of the points of the mesh so it fits on the clipping plane
					float p = v0dist / (v0dist - v1dist);
					Vector3 pos = (1.0f - p) * mesh.edges[i].verts[0].point + p * mesh.edges[i].verts[1].point;
					Vector2 uv = (1.0f - p) * mesh.edges[i].verts[0].uv + p * mesh.edges[i].verts[1].uv;

					ClipVert cv = new ClipVert();
					cv.point = pos;
					cv.uv = uv;
					mesh.verts.Add(cv);

					// The endpoint outside the plane is replaced, so the edge now ends on the
					// plane, while the old vertex object stays in mesh.verts, already hidden.
					if (v0dist > 0.0f)
					{
						mesh.edges[i].verts[1] = cv;
					}
					else
					{
						mesh.edges[i].verts[0] = cv;
					}
				}
			}
		}
	}

	private void ProcessFaces()
	{
		for (int i = 0; i < mesh.faces.Count; ++i)
		{
			if (mesh.faces[i].visible)
			{
				// update edges
				for (int j = 0; j < mesh.faces[i].edges.Count; ++j)
				{
					mesh.faces[i].edges[j].verts[0].occurs = 0;
					mesh.faces[i].edges[j].verts[1].occurs = 0;
				}
			}

			ClipVert start, end;
			// Once its edges are shortened, a cut face is an open chain whose two loose ends lie
			// on the plane, and this new edge joins them to close the face again.
			if (GetOpenPolyline(mesh.faces[i], out start, out end))
			{
				ClipEdge newEdge = new ClipEdge();
				newEdge.verts[0] = start;
				newEdge.verts[1] = end;
				newEdge.faces.Add(mesh.faces[i]);
				mesh.faces[i].edges.Add(newEdge);
				mesh.edges.Add(newEdge);
			}
		}
	}

	private void ConvertToMesh(out List<Vector3> vertices, out List<Vector2> uvs, out List<int> indices)
	{
		vertices = new List<Vector3>();
		uvs = new List<Vector2>();

		Dictionary<ClipVert, int> indexMap = new Dictionary<ClipVert, int>();

		// create the vertex list
		for (int i = 0; i < mesh.verts.Count; ++i)
		{
			if (mesh.verts[i].visible)
			{
				// Output indices are given out in mesh.verts order, counting only visible
				// vertices.
				indexMap.Add(mesh.verts[i], vertices.Count);
				vertices.Add(mesh.verts[i].point);
				uvs.Add(mesh.verts[i].uv);
			}
		}

		// find valid faces
		List<List<ClipVert>> orderedFaces = GetOrderedFaces();
		List<List<int>> polygonIndices = new List<List<int>>();
		for (int i = 0; i < orderedFaces.Count; ++i)
		{
			List<int> faceIndices = new List<int>();
			bool allFound = true;
			for (int j = 0; j < orderedFaces[i].Count; ++j)
			{
				int outIndex = -1;
				if (indexMap.TryGetValue(orderedFaces[i][j], out outIndex))
				{
					faceIndices.Add(outIndex);
				}
				else
				{
					// A face that still refers to a hidden vertex is dropped whole.
					allFound = false;
					break;
				}
			}
			if (allFound)
			{
				polygonIndices.Add(faceIndices);
			}
		}

		indices = Triangulate(polygonIndices);
	}

	private List<List<ClipVert>> GetOrderedFaces()
	{
		List<List<ClipVert>> orderedFaces = new List<List<ClipVert>>();
		for (int i = 0; i < mesh.faces.Count; ++i)
		{
			if (mesh.faces[i].visible)
			{
				List<ClipVert> sortedVertices = GetOrderedVertices(mesh.faces[i]);
				List<ClipVert> faceIndices = new List<ClipVert>();

				// If the loop's winding gives a normal facing away from the original triangle's
				// normal, the vertices are read backwards. Both loops skip the last entry, which
				// repeats the first.
				if (Vector3.Dot(mesh.faces[i].normal, GetNormal(sortedVertices)) < 0.0f)
				{
					for (int j = sortedVertices.Count - 2; j >= 0; --j)
					{
						faceIndices.Add(sortedVertices[j]);
					}
				}
				else
				{
					for (int j = 0; j <= sortedVertices.Count - 2; ++j)
					{
						faceIndices.Add(sortedVertices[j]);
					}
				}
				orderedFaces.Add(faceIndices);
			}
		}

		return orderedFaces;
	}

	private List<ClipVert> GetOrderedVertices(ClipFace face)
	{
		// order edges
		List<ClipEdge> edges = new List<ClipEdge>();
		edges.AddRange(face.edges);
		int start = 0;
		int last = 1;

		// Greedy chaining puts at position j whichever remaining edge touches the trailing vertex
		// of the edge at position j-1, and last records which end of that edge now trails.
		for (int j = 1; j < edges.Count - 1; ++j)
		{
			ClipVert toFind = edges[start].verts[last];

			for (int k = j; k < edges.Count; ++k)
			{
				if (edges[k].verts[0] == toFind)
				{
					ClipEdge tmp = edges[j];
					edges[j] = edges[k];
					edges[k] = tmp;
					last = 1;
					break;
				}
				else if (edges[k].verts[1] == toFind)
				{
					ClipEdge tmp = edges[j];
					edges[j] = edges[k];
					edges[k] = tmp;
					last = 0;
					break;
				}
			}

			start = j;
		}

		// extract vertices
		List<ClipVert> orderedVertices = new List<ClipVert>();
		// The result has one more entry than the face has edges, and for a closed loop the final
		// entry equals the first.
		orderedVertices.Add(edges[0].verts[0]);
		orderedVertices.Add(edges[0].verts[1]);
		for (int j = 1; j < edges.Count; ++j)
		{
			if (edges[j].verts[0] == orderedVertices[j])
			{
				orderedVertices.Add(edges[j].verts[1]);
			}
			else
			{
				orderedVertices.Add(edges[j].verts[0]);
			}
		}

		return orderedVertices;
	}

	private Vector3 GetNormal(List<ClipVert> sortedVertices)
	{
		Vector3 normal = new Vector3();
		for (int j = 0; j <= sortedVertices.Count - 2; ++j)
		{
			// Summing the cross products of consecutive points gives a vector along the polygon's
			// normal whose direction follows its winding, so the list must repeat its first point
			// at the end.
			normal += Vector3.Cross(sortedVertices[j].point, sortedVertices[j + 1].point);
		}
		normal.Normalize();

		return normal;
	}

	private bool GetOpenPolyline(ClipFace face, out ClipVert start, out ClipVert end)
	{
		// Counts, for each vertex, how many visible edges of this face end there. A closed loop
		// gives every vertex 2, so a vertex counted once is one end of a gap.
		for (int j = 0; j < face.edges.Count; ++j)
		{
			// update occurance
			if (face.edges[j].visible)
			{
				face.edges[j].verts[0].occurs++;
				face.edges[j].verts[1].occurs++;
			}
		}

		start = null;
		end = null;

		// find the two vertices that have an occurance of one
		for (int j = 0; j < face.edges.Count; ++j)
		{
			ClipVert ev0 = face.edges[j].verts[0];
			ClipVert ev1 = face.edges[j].verts[1];
			if (ev0.occurs == 1)
			{
				if (start == null)
				{
					start = ev0;
				}
				else if (end == null)
				{
					end = ev0;
				}
			}
			if (ev1.occurs == 1)
			{
				if (start == null)
				{
					start = ev1;
				}
				else if (end == null)
				{
					end = ev1;
				}
			}
		}
		// Returns true once at least one loose end was found, and end can still be null if only
		// one was found.
		return start != null;
	}

	private List<int> Triangulate(List<List<int>> polygonIndices)
	{
		List<int> triangleList = new List<int>();

		for (int i = 0; i < polygonIndices.Count; ++i)
		{
			// A polygon of n vertices yields n-2 triangles that share its first vertex, so
			// [4,5,6,7] gives (4,5,6) and (4,6,7). Clipping a triangle by planes leaves a convex
			// polygon, which a fan covers.
			for (int j = 0; j < polygonIndices[i].Count - 2; ++j)
			{
				// fan
				triangleList.Add(polygonIndices[i][0]);
				triangleList.Add(polygonIndices[i][j + 1]);
				triangleList.Add(polygonIndices[i][j + 2]);
			}
		}
		return triangleList;
	}
}
