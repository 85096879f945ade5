// Stands in for Vectrosity (line drawing): a VectorLine keeps what it is given; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

namespace Vectrosity
{
	public enum LineType { Continuous, Discrete, Points }

	public static class VectorManager
	{
		public static bool useDraw3D;
	}

	public class VectorLine
	{
		public string name;
		public List<Vector3> points3;
		public float lineWidth;
		public Color color = Color.white;
		public bool isAutoDrawing;

		/// <summary>
		/// texture and lineType are ignored here, while Vectrosity keeps them to draw the line.
		/// </summary>
		public VectorLine(string name, List<Vector3> points, Texture texture, float width, LineType lineType)
		{
			this.name = name;
			points3 = points;
			lineWidth = width;
		}

		public void SetColor(Color color)
		{
			this.color = color;
		}

		public void Draw3DAuto()
		{
			isAutoDrawing = true;
		}

		public static void Destroy(ref VectorLine line)
		{
			if (line != null) line.isAutoDrawing = false;
			line = null;
		}
	}
}
