/*
 * Parses a slash-separated point such as 10/20 or 10/20/45/1/2 into an integer position, then a z
 * angle and x and y scales; a failed parse gives 0.
 */
using UnityEngine;

public class arrowPoint
{
	public float zangle;
	public Vector3 p = Vector3.one;
	public float xscale = 1f;
	public float yscale = 1f;
	
	public arrowPoint( string point)
	{
		string[] vals = point.Split('/');
		
		int x,y;
		int.TryParse(vals[0], out x);
		int.TryParse(vals[1], out y);
		
		p = new Vector3(x,y,0);
		
		// With only two fields, the angle stays 0 and both scales stay 1.
		if(vals.Length > 2)
		{
			float.TryParse(vals[2], out zangle);
			float.TryParse(vals[3], out xscale);
			float.TryParse(vals[4], out yscale);
		}
		
	}
}
