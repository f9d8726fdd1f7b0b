using UnityEngine;

/// <summary>
/// Holds the settings for one graph mesh. Points are expected in 0..1 and are scaled by
/// GraphHeight.
/// </summary>
[System.Serializable]
public class GraphData {
		public float[] GraphDataPoints;
		public float GraphBottomValue;
		public float GraphTopValue = 100;
		public float GraphHeight = 1f;
		public float GraphWidth = 1f;
		public Vector3 StartPoint;
		public Vector3 UpDirection = new Vector3(0f, 1f, 0f);
		public Vector3 ReadDirection = new Vector3(1f, 0f, 0f);
		}

/// <summary>
/// Builds a filled area graph as a mesh strip, with one vertical edge per data point.
/// </summary>
public class Graph : MonoBehaviour {
		public GraphData GraphPoints;
		public Vector3 GraphStartPoint;
		public float GraphHeight = 1f;
		public float GraphWidth = 1f;
		[SerializeField]
		private int NumberOfGraphPoints = 11;
		[SerializeField]
		private Material GraphMaterial;
		[SerializeField]
		private Color GraphColor;

		private Mesh m_Mesh; 
		private bool graphDataSet = false;
		// Use this for initialization
		void Start () {
				// The mesh components are added at runtime. GenerateGraph must run after Start, or
				// m_Mesh is null.
				gameObject.AddComponent<MeshFilter>();
				gameObject.AddComponent<MeshRenderer>();
				if(GraphMaterial != null) { 
						renderer.material = GraphMaterial;
						} else {
								renderer.material.color = GraphColor;
								}
				m_Mesh = gameObject.GetComponent<MeshFilter>().mesh; 
				GraphStartPoint = transform.position;
				}

		/// <summary>
		/// The object is moved to the origin while building, then restored, so the vertices stay
		/// local.
		/// </summary>
		private void UpdateGraphDataMesh(Mesh graphMesh, GraphData data) {
				//0,0,0 center the graph for generation but move it back to its place
				Vector3 realPos = transform.position;
				transform.position = new Vector3(0f,0f,0f);
				data.StartPoint = new Vector3(0f,0f,0f);

				graphMesh.Clear();

				//Graph data point container
				Vector3[] graphMeshVertices = new Vector3[(data.GraphDataPoints.Length) * 2];
				// There are two vertices per point: a base at y = 0 and a top at the value's
				// height.
				Color[] graphMeshColors = new Color[(data.GraphDataPoints.Length) * 2];
				Vector2[] graphMeshUVs = new Vector2[(data.GraphDataPoints.Length) * 2];
				
				//Graph data triangle container, two triangles for a quad since this is technically a mesh, not a polygon plane
				int[] graphMeshTriangles = new int[((data.GraphDataPoints.Length - 1) * 2) * 3];
				
				//How far apart in space should we space each of the data points/bars
				float spaceInterval = data.GraphWidth / NumberOfGraphPoints;

				for(int graphDataPointMeshCounter = 0; graphDataPointMeshCounter < data.GraphDataPoints.Length; graphDataPointMeshCounter++) {
						//startpoint( where to start graphg) (Start position + direction (read) * (spacing)
						Vector3 p0 = data.StartPoint + data.ReadDirection * (graphDataPointMeshCounter * spaceInterval);
						//p1 is drawn at the same spacing but somewhere from P0's upward location based on the data object's upward direction, 

						Vector3 p1 = p0 + data.UpDirection * (GraphHeight * (data.GraphDataPoints[graphDataPointMeshCounter]));

						//vertices in the order of drawing
						graphMeshVertices[(graphDataPointMeshCounter * 2)] = p0;    
						graphMeshVertices[(graphDataPointMeshCounter * 2) + 1] = p1;

						//map the UVs so there are two per data point (y) and one distinct x location per data point
						float graphMapUVs = (graphDataPointMeshCounter * (1f/data.GraphDataPoints.Length));
						// The U coordinate is index/Length, so the last point gets (n-1)/n and
						// never reaches 1.
						if(graphMapUVs != 0) { graphMapUVs = Mathf.Clamp01(graphMapUVs);
														}
						graphMeshUVs[(graphDataPointMeshCounter * 2)]       = new Vector2(graphMapUVs, 0);
						// Top V equals the point's value, so the texture is cropped to the bar's
						// height.
						graphMeshUVs[(graphDataPointMeshCounter * 2) + 1]   = new Vector2(graphMapUVs, 1 * data.GraphDataPoints[graphDataPointMeshCounter]);
						
						graphMeshColors[(graphDataPointMeshCounter * 2)] = GraphColor;
						graphMeshColors[(graphDataPointMeshCounter * 2) + 1] = GraphColor;
						}
				//For each pair of triangles (p0->p1->p2, p2->p1->p3)
				for(int graphDataPointMeshTriCounter = 0; graphDataPointMeshTriCounter < graphMeshTriangles.Length / 6; graphDataPointMeshTriCounter++) { 
						// Quad i uses vertices 2i to 2i+3, giving triangles (base i, top i, base
						// i+1) and (base i+1, top i, top i+1).
						graphMeshTriangles[(graphDataPointMeshTriCounter * 6)]       = (graphDataPointMeshTriCounter * 2);
						graphMeshTriangles[(graphDataPointMeshTriCounter * 6) + 1]   = (graphDataPointMeshTriCounter * 2) + 1;
						graphMeshTriangles[(graphDataPointMeshTriCounter * 6) + 2]   = (graphDataPointMeshTriCounter * 2) + 2;
						graphMeshTriangles[(graphDataPointMeshTriCounter * 6) + 3]   = (graphDataPointMeshTriCounter * 2) + 2;
						graphMeshTriangles[(graphDataPointMeshTriCounter * 6) + 4]   = (graphDataPointMeshTriCounter * 2) + 1;
						graphMeshTriangles[(graphDataPointMeshTriCounter * 6) + 5]   = (graphDataPointMeshTriCounter * 2) + 3;
						}
				graphMesh.vertices = graphMeshVertices;
				graphMesh.colors = graphMeshColors;
				graphMesh.uv = graphMeshUVs;
				graphMesh.triangles = graphMeshTriangles;
				//Set back to updated position
				transform.position = realPos;
				graphDataSet = true;
				}

		/// <summary>
		/// Values are clamped to [minVal, maxVal], scaled to 0..1, and then drawn.
		/// </summary>
		public void GenerateGraph(float[] data, float minVal, float maxVal) {
				float[] normalizedData = NormalizedGraphData(data, minVal, maxVal);
				GraphPoints = GenerateGraphData(normalizedData);
				UpdateGraphDataMesh(m_Mesh, GraphPoints);
				}

		private GraphData GenerateGraphData(float[] points) {
				GraphData tempData = new GraphData();
				// A zero point is prepended, so the graph always starts at the baseline. N values
				// give N+1 points.
				float[] dataPointMesh = new float[(points.Length + 1)];
				dataPointMesh[0] = 0;
				for(int graphCounter = 1; graphCounter < dataPointMesh.Length; graphCounter++) {
						// The second clamp keeps heights in 0..1 whatever the normalization
						// returns.
						dataPointMesh[graphCounter] = Mathf.Clamp01(points[graphCounter - 1]);
						}
				tempData.GraphDataPoints = dataPointMesh;
				tempData.StartPoint       = transform.position;
				tempData.GraphHeight      = this.GraphHeight;
				tempData.GraphWidth = GraphWidth;
				tempData.UpDirection      = new Vector3(0f, 1f, 0f);
				tempData.ReadDirection    = new Vector3(1f, 0f, 0f);

				return tempData;
				}

		private float[] NormalizedGraphData(float[] values, float min, float max) {
				float normalizeDiff = max - min;
				float[] normVals = new float[values.Length];
				for(int count = 0;count < values.Length;count++) {
						if(values[count] < min) {
								normVals[count] = min;
								} else if(values[count] > max) {
										normVals[count] = max;
										} else {
												normVals[count] = values[count];
												}
						normVals[count] = (normVals[count] - min)/normalizeDiff;
						}
				return normVals;
				}
		}
