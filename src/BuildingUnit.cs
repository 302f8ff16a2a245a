/*
 * Holds a unit's grid placement and identity. Init stores the coordinate, footprint size and ids,
 * then runs the coordinate hook followed by recomputing the occupied cells, both overridable by
 * subclasses.
 */
using System.Collections.Generic;

public class BuildingUnit : Sword.ComMono, Sword.IOcclusion
{
	public string UID { get; set; }
	public string ID { get; set; }
	public int SizeX { get; protected set; }
	public int SizeZ { get; protected set; }

	public List<Int2> BoundingArea { get; set; }

	public Int2 Coordinate { get; protected set; }
	
	virtual public void Init(Int2 coor, int sizeX, int sizeZ, string id, string uid)
	{
		Coordinate = coor;
		SizeX = sizeX;
		SizeZ = sizeZ;
		ID = id;
		UID = uid;

		UpdateCoor();
		UpdateBoundingArea();
	}
	
	/// <summary>
	/// Lists every cell of the SizeX by SizeZ footprint from coor, with Int2.y as the z axis. coor
	/// (2,3), SizeX 2, SizeZ 3 yields six cells: x 2..3, z 3..5.
	/// </summary>
	virtual protected List<Int2> CalculateBoundingArea( Int2 coor )
	{
		List<Int2> overlap = new List<Int2>();
		for( int x = coor.x; x < coor.x + SizeX; ++x )
		{
			for( int z = coor.y; z < coor.y + SizeZ; ++z )
			{
				overlap.Add( new Int2( x, z ) );
			}
		}
		
		return overlap;
	}
	
	virtual protected void UpdateBoundingArea()
	{
		BoundingArea = CalculateBoundingArea( Coordinate );
	}
	
	virtual protected void UpdateCoor()
	{

	}
	
	//ocllusion
	virtual public void SetOcclusionVisible( bool visible ) {}
		
	
	public override void ComStart ()
	{
	}
	
	public override void ComEnable ()
	{
	}
	
	public override void ComDisable ()
	{
	}
	
	public override void ComDestory ()
	{
	}
}
