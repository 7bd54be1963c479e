/*
 * Builds a two-dimensional walkability grid over the map's XY extent and answers path and
 * free-space queries on it. Each cell keeps a byte counter of whatever blocks it. CreateGrid sizes
 * the grid and the search buffers. CalculateMotionMap then marks cells that are too steep or have
 * no headroom, using physics casts, and counts in existing map objects. After that, the map's node
 * events keep object counts current. DoFind converts world points to cells and runs an A* search
 * in FindGridPath over cells a unit of the given size fits into. It can then merge straight runs
 * and pull the path taut, and finally maps cells back to world centres through the shared
 * pathNodes buffer.
 */
using System;
using System.Collections.Generic;
using Engine.MathEx;
using Engine.PhysicsSystem;
using Engine.MapSystem;
using Engine.EntitySystem;
using Engine.Renderer;
using Engine.Utils;
using System.ComponentModel;

namespace Engine
{
	/// <summary>
	/// Single map object that owns the motion grid. The constructor and OnPostCreate register the
	/// instance returned by Instance, and OnDestroy clears it.
	/// </summary>
	[ExtendedFunctionalityDescriptor(
		"Engine.Editor.GridPathFindSystemExtendedFunctionalityDescriptor, GridPathFindSystem.Editor")]
	public class GridPathFindSystem : MapGeneralObject
	{
		[TypeField]
		GridPathFindSystemType _type;

		[DefaultValue( false )]
		[FieldSerialize( "debugDraw" )]
		bool debugDraw;

		/// <summary>
		/// Set at the very start of CreateGrid. Public queries that find it false build the grid
		/// first, while the map node events ignore objects until it is set.
		/// </summary>
		bool initialized;

		/// <summary>
		/// World bounds the grid was built from; only its height is used later, by the debug-draw
		/// culling boxes.
		/// </summary>
		Bounds _gridBounds;
		/// <summary>
		/// World corner of cell (0,0); every world-to-grid conversion subtracts its XY part.
		/// </summary>
		Vec3 _gridMin;
		/// <summary>
		/// Number of cells per axis, truncated from the bounds size.
		/// </summary>
		Vec2i _mapGridSize;
		/// <summary>
		/// Last valid index per axis, used as the clamp limit when rectangles and points are
		/// converted to cells.
		/// </summary>
		Vec2i _mapGridMaxIndices;
		/// <summary>
		/// Per-cell blocking counter: zero means free, and each blocking source (terrain test or
		/// object rectangle) adds one.
		/// </summary>
		byte[,] _fieldsObstaclesCounter;

		/// <summary>
		/// Saved counters of an area zeroed by DoTempClearMotionMap, written back by
		/// RestoreAllTempClearedMotionMap. The fixed 32 by 32 buffer limits the area size.
		/// </summary>
		class TempMotionMap
		{
			public Recti Area;
			public byte[,] Cells = new byte[32, 32];
		}

		/// <summary>
		/// Pool of saved-area buffers, reused so temporary clears do not allocate each time.
		/// </summary>
		Stack<TempMotionMap> freeTempClearedCellsCache = new Stack<TempMotionMap>();
		/// <summary>
		/// Areas currently cleared, in clear order; restoring pops them in reverse.
		/// </summary>
		Stack<TempMotionMap> tempClearedCells = new Stack<TempMotionMap>();

		/// <summary>
		/// Pool of emptied rectangle stacks returned by RemoveObjectFromMotionMap and reused by
		/// AddObjectToMotionMap.
		/// </summary>
		Stack<Stack<Recti>> freeObjectsListCache = new Stack<Stack<Recti>>();
		/// <summary>
		/// For each added object, the cell rectangles whose counters it raised. Removal lowers
		/// exactly those cells even if the object has moved since.
		/// </summary>
		Dictionary<MapObject, Stack<Recti>> obstacles = new Dictionary<MapObject, Stack<Recti>>();

		/// <summary>
		/// Cell-corner positions with ground height, row-major with _mapGridSize.X + 1 entries per
		/// row. They are built once per grid and shared by the two overlay index lists below.
		/// </summary>
		List<Vec3> debugVertexBufferPositions = new List<Vec3>();
		List<int> debugOutVertexBufferIndices = new List<int>();
		List<int> debugInVertexBufferIndices = new List<int>();
		/// <summary>
		/// Scratch list filled by OnGetObjectBounds and emptied after each object is added.
		/// </summary>
		List<Rect> tempRectanglesList = new List<Rect>();

		static GridPathFindSystem instance;

		public GridPathFindSystem()
		{
			// Only one system may exist; constructing a second while one is registered is logged
			// as fatal.
			if(instance != null)
				Log.Fatal("GridPathFindSystem: instance != null.");
			instance = this;
		}

		public GridPathFindSystemType Type
		{
			get { return _type; }
		}

		public static new GridPathFindSystem Instance
		{
			get { return instance; }
		}

		/// <summary>
		/// Rebuilds all grid state. initialized is set first so that the AddToNodes calls made by
		/// CalculateMotionMap are not ignored, and AddObjectToMotionMap does not re-enter
		/// CreateGrid.
		/// </summary>
		void CreateGrid()
		{
			initialized = true;

			Bounds bounds = Map.Instance.InitialCollisionBounds;
			// A map with zero collision bounds falls back to a 10 by 10 by 10 box at the origin.
			if(bounds == Bounds.Zero)
				bounds = new Bounds(Vec3.Zero, new Vec3(10, 10, 10));

			// Cell counts truncate. Bounds of 100 by 60 with FieldSize 0.5 (InverseFieldSize 2)
			// give 200 by 120 cells; a leftover strip narrower than one cell is not covered.
			Vec2 gridSize = bounds.GetSize().ToVec2() * Type.InverseFieldSize;
			_mapGridSize = new Vec2i((int)gridSize.X, (int)gridSize.Y);
			_gridMin = new Vec3(bounds.Minimum.X, bounds.Minimum.Y, bounds.Minimum.Z);
			_gridBounds = bounds;

			// For a 200 by 120 grid this gives indices 199 and 119. An axis with no cells keeps 0.
			_mapGridMaxIndices = _mapGridSize - new Vec2i((_mapGridSize.X > 0 ? 1 : 0), (_mapGridSize.Y > 0 ? 1 : 0));

			// Buffers indexed by node number are 1-based and can hold one node per cell, hence the
			// extra slots. The 2D buffers are indexed by cell.
			openHeap = new int[ _mapGridSize.X * _mapGridSize.Y + 2 ];
			cellListMarks = new int[ _mapGridSize.X, _mapGridSize.Y ];
			nodeX = new int[ _mapGridSize.X * _mapGridSize.Y + 2 ];
			nodeY = new int[ _mapGridSize.X * _mapGridSize.Y + 2 ];
			cellParentX = new int[ _mapGridSize.X, _mapGridSize.Y ];
			cellParentY = new int[ _mapGridSize.X, _mapGridSize.Y ];
			nodeTotalCost = new int[ _mapGridSize.X * _mapGridSize.Y + 2 ];
			cellCost = new int[ _mapGridSize.X, _mapGridSize.Y ];
			nodeHeuristic = new int[ _mapGridSize.X * _mapGridSize.Y + 2 ];

			// One entry per cell is enough, because a path visits distinct cells and index 0 is
			// kept for the start.
			pathNodes = new Vec2i[ _mapGridSize.X * _mapGridSize.Y ];

			// Emptying the corner positions makes the next debug draw rebuild them for the new
			// grid size.
			debugVertexBufferPositions.Clear();
			debugOutVertexBufferIndices.Clear();
			debugInVertexBufferIndices.Clear();

			obstacles.Clear();

			// All counters start at zero, meaning free, before terrain and objects are counted in.
			_fieldsObstaclesCounter = new byte[_mapGridSize.X, _mapGridSize.Y];
			CalculateMotionMap();
		}

		/// <summary>
		/// Generation stamp for cellListMarks. During a search, a cell marked with this value is
		/// closed and one marked with this value minus one is open, so marks left by earlier
		/// searches need no clearing.
		/// </summary>
		int m_nCallCounter;

		/// <summary>
		/// Binary min-heap of node numbers, rooted at slot 1 and ordered by nodeTotalCost; the
		/// children of slot i are 2i and 2i+1.
		/// </summary>
		int[] openHeap;
		int[,] cellListMarks;

		/// <summary>
		/// Cell of each node number. A cell gets a new node number each time it is first opened in
		/// a search.
		/// </summary>
		int[] nodeX;
		int[] nodeY;
		/// <summary>
		/// Cost from the start along the best route found so far to each cell: 10 per straight
		/// step, 14 per diagonal.
		/// </summary>
		int[,] cellCost;

		/// <summary>
		/// Per-node estimated remaining cost, and the sum of route cost and that estimate which
		/// orders the heap.
		/// </summary>
		int[] nodeHeuristic;
		int[] nodeTotalCost;
		/// <summary>
		/// Predecessor cell of each reached cell, followed backwards from the goal to rebuild the
		/// path.
		/// </summary>
		int[,] cellParentX;
		int[,] cellParentY;

		int pathLength;

		/// <summary>
		/// Shared path buffer. Index 0 holds the start cell, FindGridPath writes steps from index
		/// 1, and the smoothing passes compact it in place.
		/// </summary>
		Vec2i[] pathNodes;

		/// <summary>
		/// Rebuilds the grid and the motion map from the current terrain and map objects.
		/// </summary>
		public void Update()
		{
			CreateGrid();
		}

		protected override void OnPreCreate( bool loaded )
		{
			base.OnPreCreate( loaded );

			// Derived here so that it is ready before any grid code multiplies by it.
			Type.InverseFieldSize = 1.0f / Type.FieldSize;
		}

		protected override void OnPostCreate( bool loaded )
		{
			instance = this;

			base.OnPostCreate( loaded );

			// From here on, objects added to or removed from the map's nodes update the counters,
			// once the grid exists.
			Map.Instance.AddObjectToNodesEvent += AddToNodes;
			Map.Instance.RemoveObjectFromNodesEvent += RemoveFromNodes;
		}

		protected override void OnPostCreate2( bool loaded )
		{
			base.OnPostCreate2( loaded );

			// In the editor the grid is built at once; otherwise the first query or render builds
			// it.
			if( EntitySystemWorld.Instance.WorldSimulationType == WorldSimulationType.Editor )
				CreateGrid();
		}

		protected override void OnDestroy()
		{
			Map.Instance.AddObjectToNodesEvent -= AddToNodes;
			Map.Instance.RemoveObjectFromNodesEvent -= RemoveFromNodes;

			base.OnDestroy();

			instance = null;
		}

		/// <summary>
		/// There is no bounds check, so callers must pass indices inside the grid.
		/// </summary>
		bool CheckFreeLocation( Vec2i p )
		{
			return _fieldsObstaclesCounter[p.X, p.Y] == 0;
		}

		/// <summary>
		/// Treats p as the minimum corner of a unitSize by unitSize block of cells. It is true only
		/// if the whole block lies in the grid and every counter in it is zero. For size 2 at (3,4)
		/// it checks (3,4), (4,4), (3,5) and (4,5).
		/// </summary>
		bool CheckFreeLocationForUnitSize( Vec2i p, int unitSize )
		{
			if( p.X < 0 || p.Y < 0 || p.X >= _mapGridSize.X || p.Y >= _mapGridSize.Y )
				return false;
			if( unitSize != 1 )
			{
				if( p.X + unitSize - 1 >= _mapGridSize.X )
					return false;
				if( p.Y + unitSize - 1 >= _mapGridSize.Y )
					return false;

				for( int n = 0; n < unitSize; n++ )
				{
					for( int m = 0; m < unitSize; m++ )
					{
						if( !CheckFreeLocation( p + new Vec2i( m, n ) ) )
							return false;
					}
				}
				return true;
			}
			else
				return CheckFreeLocation( p );
		}

		/// <summary>
		/// The rectangle is clamped to the grid first, so any part outside it is judged by the edge
		/// cells.
		/// </summary>
		public bool IsFreeInMapMotion( Rect rect )
		{
			if( !initialized )
				CreateGrid();

			Recti p = RectangleToGridSpace( rect );
			for( int row = p.Top; row <= p.Bottom; row++ )
			{
				for( int col = p.Left; col <= p.Right; col++ )
				{
					if( !CheckFreeLocation( new Vec2i( col, row ) ) )
						return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Each cell gains at most one from the terrain pass, whichever test fails first. Objects
		/// are counted on top of that.
		/// </summary>
		void CalculateMotionMap()
		{
			// calculate max top heights at cell border points
			int heightPointsCountWithBorderX = _mapGridSize.X + 1;
			int heightPointsCountWithBorderY = _mapGridSize.Y + 1;
			float[,] heights = new float[heightPointsCountWithBorderX, heightPointsCountWithBorderY];
			for( int row = 0; row < heightPointsCountWithBorderY; row++ )
			{
				for( int col = 0; col < heightPointsCountWithBorderX; col++ )
				{
					Vec2 position = _gridMin.ToVec2() +
						new Vec2( col, row ) * Type.FieldSize;
					heights[col, row] = GetMotionMapHeight( position );
				}
			}

			// The clearance box starts FieldSize / 8 above the cell's highest corner, so ground
			// touching the corners is not taken for an obstacle.
			float halfMotionStep = Type.FieldSize / 8;
			for( int row = 0; row < _mapGridSize.Y; row++ )
			{
				for( int col = 0; col < _mapGridSize.X; col++ )
				{
					float maxHeight = heights[col, row];
					float minHeight = heights[col, row];

					maxHeight = Math.Max( maxHeight, heights[col + 1, row] );
					minHeight = Math.Min( minHeight, heights[col + 1, row] );

					maxHeight = Math.Max( maxHeight, heights[col, row + 1] );
					minHeight = Math.Min( minHeight, heights[col, row + 1] );

					maxHeight = Math.Max( maxHeight, heights[col + 1, row + 1] );
					minHeight = Math.Min( minHeight, heights[col + 1, row + 1] );

					float heightDifference = maxHeight - minHeight;

					//check slope
					Degree slope = new Radian( MathFunctions.ATan16( heightDifference, Type.FieldSize * 1.41f ) ).InDegrees();
					// The rise across the cell's four corners is measured against FieldSize *
					// 1.41, about the cell diagonal. With FieldSize 1 and a rise of 1 the slope is
					// about 35 degrees.
					if( slope > Type.MaxMotionSlope )
					{
						_fieldsObstaclesCounter[col, row]++;
						continue;
					}

					//check for obstacles
					Vec2 position = _gridMin.ToVec2() + new Vec2( col, row ) * Type.FieldSize;

					// The box is inset 0.025 from each cell edge, so geometry that only touches
					// neighbouring cells does not count. It reaches MaxMotionHeight above the
					// highest corner, and any static body inside blocks the cell.
					Bounds bounds = new Bounds(
						new Vec3( position.X + 0.025f, position.Y + 0.025f, maxHeight + halfMotionStep ),
						new Vec3( position.X + Type.FieldSize - 0.025f,
							position.Y + Type.FieldSize - 0.025f, maxHeight + Type.MaxMotionHeight ) );

					Body[] result = PhysicsWorld.Instance.VolumeCast( bounds, (int)ContactGroup.CastOnlyStaticGeometry );
					if( result.Length != 0 )
					{
						_fieldsObstaclesCounter[col, row]++;
						continue;
					}
				}
			}

			// Objects already created are counted here, because node events raised before the grid
			// existed were ignored by AddToNodes.
			foreach( Entity entity in Map.Instance.Children )
			{
				MapObject mapObject = entity as MapObject;
				if( mapObject != null )
				{
					if( mapObject.IsPostCreated )
						AddToNodes( mapObject );
				}
			}
		}

		/// <summary>
		/// Converts both corners by truncation and clamps them, returning an inclusive cell range.
		/// With gridMin (0,0) and FieldSize 0.5, the rectangle (1.2,0.3)-(2.0,0.9) becomes cells
		/// (2,0)-(4,1).
		/// </summary>
		Recti RectangleToGridSpace( Rect rectangle )
		{
			Vec2 leftTopRelativePosition = ( rectangle.Minimum - _gridMin.ToVec2() ) * Type.InverseFieldSize;
			Vec2 rightBottomRelativePosition = ( rectangle.Maximum - _gridMin.ToVec2() ) * Type.InverseFieldSize;

			Vec2i p1 = new Vec2i( (int)leftTopRelativePosition.X, (int)leftTopRelativePosition.Y );
			Vec2i p2 = new Vec2i( (int)rightBottomRelativePosition.X, (int)rightBottomRelativePosition.Y );

			p1.Clamp( new Vec2i( 0, 0 ), _mapGridMaxIndices );
			p2.Clamp( new Vec2i( 0, 0 ), _mapGridMaxIndices );

			return new Recti( p1, p2 );
		}

		/// <summary>
		/// Same truncation and clamping as RectangleToGridSpace, for a single point; a point off
		/// the grid maps to the nearest edge cell.
		/// </summary>
		Vec2i WorldPositionToGridIndices( Vec2 position )
		{
			Vec2 relativePosition = ( position - _gridMin.ToVec2() ) * Type.InverseFieldSize;
			Vec2i p = new Vec2i( (int)relativePosition.X, (int)relativePosition.Y );
			p.Clamp( new Vec2i( 0, 0 ), _mapGridMaxIndices );
			return p;
		}

		/// <summary>
		/// Saves the counters of the covered cells into a pooled buffer and zeroes them, so that
		/// area reads as free until RestoreAllTempClearedMotionMap is called.
		/// </summary>
		public void DoTempClearMotionMap( Rect rectangle )
		{
			Recti rect = RectangleToGridSpace( rectangle );
			// Rejects areas whose Size reaches 32 on either axis, the dimension of the Cells
			// buffer.
			if( rect.Size.X >= 32 || rect.Size.Y >= 32 )
				Log.Fatal( "GridPathFindSystem: DoTempClearMotionMap: Motion map rectangle size >= 32" );

			if( freeTempClearedCellsCache.Count == 0 )
				freeTempClearedCellsCache.Push( new TempMotionMap() );

			TempMotionMap tcc = freeTempClearedCellsCache.Pop();
			tcc.Area = rect;

			byte[,] array = tcc.Cells;

			for( int row = rect.Top; row <= rect.Bottom; row++ )
			{
				for( int col = rect.Left; col <= rect.Right; col++ )
				{
					array[col - rect.Left, row - rect.Top] = _fieldsObstaclesCounter[col, row];
					_fieldsObstaclesCounter[col, row] = 0;
				}
			}

			tempClearedCells.Push( tcc );
		}

		/// <summary>
		/// Restoring in reverse order handles overlapping clears. A later clear saved the zeros
		/// left by an earlier one, so it is restored first, and the earlier clear then writes back
		/// the original counts. Counter changes made inside these areas between the clear and the
		/// restore are overwritten.
		/// </summary>
		public void RestoreAllTempClearedMotionMap()
		{
			while( tempClearedCells.Count != 0 )
			{
				TempMotionMap tcc = tempClearedCells.Pop();
				Recti rect = tcc.Area;
				byte[,] array = tcc.Cells;

				for( int row = rect.Top; row <= rect.Bottom; row++ )
				{
					for( int col = rect.Left; col <= rect.Right; col++ )
					{
						_fieldsObstaclesCounter[col, row] =
							array[col - rect.Left, row - rect.Top];
					}
				}

				freeTempClearedCellsCache.Push( tcc );
			}
		}

		/// <summary>
		/// Appends the XY extent of each shape's global bounds to the list without clearing it,
		/// skipping shapes in the NoContactWithNoCastObstacleDynamicObject contact group. Objects
		/// without a physics model add nothing.
		/// </summary>
		protected virtual void OnGetObjectBounds( MapObject obj, List<Rect> rectangles )
		{
			if( obj.PhysicsModel != null )
			{
				foreach( Body body in obj.PhysicsModel.Bodies )
				{
					foreach( Shape shape in body.Shapes )
					{
						if( shape.ContactGroup == (int)ContactGroup.NoContactWithNoCastObstacleDynamicObject )
							continue;

						Bounds bounds = shape.GetGlobalBounds();
						rectangles.Add( new Rect( bounds.Minimum.ToVec2(), bounds.Maximum.ToVec2() ) );
					}
				}
			}
		}

		/// <summary>
		/// Raises the counter of every cell under each of the object's rectangles and records those
		/// rectangles against the object. Overlapping rectangles raise shared cells more than once.
		/// </summary>
		public void AddObjectToMotionMap( MapObject obj )
		{
			if( !initialized )
				CreateGrid();

			OnGetObjectBounds( obj, tempRectanglesList );
			if( tempRectanglesList.Count == 0 )
				return;

			if( freeObjectsListCache.Count == 0 )
				freeObjectsListCache.Push( new Stack<Recti>() );
			Stack<Recti> cells = freeObjectsListCache.Pop();

			foreach( Rect bounds in tempRectanglesList )
			{
				Recti rect = RectangleToGridSpace( bounds );

				for( int row = rect.Top; row <= rect.Bottom; row++ )
					for( int col = rect.Left; col <= rect.Right; col++ )
						_fieldsObstaclesCounter[col, row]++;

				cells.Push( rect );
			}
			tempRectanglesList.Clear();

			// Dictionary.Add throws if the object is already recorded.
			obstacles.Add( obj, cells );
		}

		/// <summary>
		/// Lowers exactly the cells raised when the object was added, then returns the emptied
		/// stack to the pool.
		/// </summary>
		public void RemoveObjectFromMotionMap( MapObject obj )
		{
			if( !initialized )
				CreateGrid();

			Stack<Recti> value;
			if( !obstacles.TryGetValue( obj, out value ) )
				return;

			obstacles.Remove( obj );

			while( value.Count != 0 )
			{
				Recti rect = value.Pop();
				for( int row = rect.Top; row <= rect.Bottom; row++ )
					for( int col = rect.Left; col <= rect.Right; col++ )
						_fieldsObstaclesCounter[col, row]--;
			}

			freeObjectsListCache.Push( value );
		}

		/// <summary>
		/// Map event handler; objects are skipped until the grid exists, because CalculateMotionMap
		/// counts them in when it is built.
		/// </summary>
		void AddToNodes( MapObject obj )
		{
			if( !initialized )
				return;
			AddObjectToMotionMap( obj );
		}

		void RemoveFromNodes( MapObject obj )
		{
			if( !initialized )
				return;
			RemoveObjectFromMotionMap( obj );
		}

		protected override void OnRender( Camera camera )
		{
			base.OnRender( camera );

			if( !initialized )
				CreateGrid();

			// The overlay is drawn only for the default camera.
			if( DebugDraw && camera == RendererWorld.Instance.DefaultCamera )
				OnDebugDraw( camera );
		}

		/// <summary>
		/// Draws yellow grid lines plus translucent green quads for free cells and red quads for
		/// blocked cells, all following the ground height.
		/// </summary>
		void OnDebugDraw( Camera camera )
		{
			// Corner positions are sampled once per grid; CreateGrid empties the list to force a
			// resample.
			if( debugVertexBufferPositions.Count == 0 )
			{
				debugVertexBufferPositions.Capacity = ( _mapGridSize.X + 1 ) * ( _mapGridSize.Y + 1 );
				if( debugInVertexBufferIndices.Capacity < debugVertexBufferPositions.Capacity * 6 )
					debugInVertexBufferIndices.Capacity = debugVertexBufferPositions.Capacity * 6;
				if( debugOutVertexBufferIndices.Capacity < debugVertexBufferPositions.Capacity * 6 )
					debugOutVertexBufferIndices.Capacity = debugVertexBufferPositions.Capacity * 6;

				for( int row = 0; row < _mapGridSize.Y + 1; row++ )
				{
					for( int col = 0; col < _mapGridSize.X + 1; col++ )
					{
						Vec2 p = _gridMin.ToVec2() + new Vec2( col, row ) * Type.FieldSize;
						debugVertexBufferPositions.Add( new Vec3( p.X, p.Y, GetMotionMapHeight( p ) ) );
					}
				}
			}

			debugInVertexBufferIndices.Clear();
			debugOutVertexBufferIndices.Clear();
			// Cells are culled against the camera in 5 by 5 blocks. Each block's box spans the
			// full grid height.
			for( int row = 0; row < _mapGridSize.Y; row += 5 )
			{
				for( int col = 0; col < _mapGridSize.X; col += 5 )
				{
					Bounds bounds = _gridMin + new Bounds(
							new Vec3( col * Type.FieldSize, row * Type.FieldSize, 0 ),
							new Vec3( ( col + 5 ) * Type.FieldSize, ( row + 5 ) * Type.FieldSize, _gridBounds.GetSize().Z ) );

					if( camera.IsIntersectsFast( bounds ) )
					{
						for( int r = row; r < row + 5 && r < _mapGridSize.Y; r++ )
						{
							for( int c = col; c < col + 5 && c < _mapGridSize.X; c++ )
							{
								// Corner indices into the row-major position list. For X = 200 and
								// cell (3,2): left-bottom is 201 * 2 + 3 = 405, right-bottom 406,
								// left-top 606 and right-top 607.
								int nLeftBottomIndex = ( _mapGridSize.X + 1 ) * r + c;
								int nRightBottomIndex = nLeftBottomIndex + 1;
								int nLeftTopIndex = nLeftBottomIndex + _mapGridSize.X + 1;
								int nRightTopIndex = nLeftTopIndex + 1;

								Vec3 offset = new Vec3( 0, 0, 0.4f );
								camera.DebugGeometry.Color = new ColorValue( 1, 1, 0 );
								camera.DebugGeometry.AddLine( debugVertexBufferPositions[nLeftBottomIndex] + offset,
									debugVertexBufferPositions[nRightBottomIndex] + offset );
								camera.DebugGeometry.AddLine( debugVertexBufferPositions[nLeftBottomIndex] + offset,
									debugVertexBufferPositions[nLeftTopIndex] + offset );

								// The quad is emitted as two triangles into the list that matches
								// the cell's free state.
								List<int> indices = CheckFreeLocation( new Vec2i( c, r ) ) ? debugInVertexBufferIndices : debugOutVertexBufferIndices;
								indices.Add( nLeftBottomIndex );
								indices.Add( nRightBottomIndex );
								indices.Add( nLeftTopIndex );
								indices.Add( nLeftTopIndex );
								indices.Add( nRightBottomIndex );
								indices.Add( nRightTopIndex );
							}
						}
					}
				}
			}

			camera.DebugGeometry.Color = new ColorValue( 0, 1, 0, .5f );
			camera.DebugGeometry.AddVertexIndexBuffer( debugVertexBufferPositions, debugInVertexBufferIndices,
				Mat4.FromTranslate( new Vec3( 0, 0, 0.2f ) ), false, false, true );

			camera.DebugGeometry.Color = new ColorValue( 1, 0, 0, .5f );
			camera.DebugGeometry.AddVertexIndexBuffer( debugVertexBufferPositions, debugOutVertexBufferIndices,
				Mat4.FromTranslate( new Vec3( 0, 0, 0.2f ) ), false, false, true );
		}

		[DefaultValue( false )]
		public bool DebugDraw
		{
			get { return debugDraw; }
			set { debugDraw = value; }
		}

		/// <summary>
		/// Cost of a straight step. A diagonal step costs 14, roughly 10 times the square root of
		/// 2, and the heuristic is 10 per cell of Manhattan distance to the goal.
		/// </summary>
		const int HVALUE = 10;

		/// <summary>
		/// A* search from start to goal for a unit occupying unitSize by unitSize cells. It returns
		/// the number of moves stored in pathNodes[1..n], or 0 when start equals goal, the goal
		/// block is not free, or the open heap empties. The start cell itself is not tested.
		/// </summary>
		int FindGridPath( Vec2i start, Vec2i goal, int unitSize )
		{
			if( start == goal )
				return 0;
			if( !CheckFreeLocationForUnitSize( new Vec2i( goal.X, goal.Y ), unitSize ) )
				return 0;

			// Before the stamp grows too large, all marks are cleared and counting restarts at 10.
			if( m_nCallCounter > 1000000 )
			{
				for( int n = 0; n < _mapGridSize.Y; n++ )
					for( int m = 0; m < _mapGridSize.X; m++ )
						cellListMarks[m, n] = 0;
				m_nCallCounter = 10;
			}

			// Stamps advance by 2, so both the open and the closed mark of this search differ from
			// all earlier ones.
			m_nCallCounter += 2;
			int openMark = m_nCallCounter - 1;
			pathLength = 0;

			cellCost[start.X, start.Y] = 0;

			int openCount = 1;
			int nodeCount = 0;

			// The heap starts with node 1, the start cell.
			openHeap[1] = 1;
			nodeX[1] = start.X;
			nodeY[1] = start.Y;

			// The loop ends as soon as the goal is pushed onto the open heap, rather than when it
			// is taken off.
			do
			{
				if( openCount == 0 )
					return 0;

				//take the cheapest open node
				int currentX = nodeX[openHeap[1]];
				int currentY = nodeY[openHeap[1]];
				// The cheapest node is closed and will not be expanded or updated again in this
				// search.
				cellListMarks[currentX, currentY] = m_nCallCounter;

				openCount--;
				// Popping moves the last heap entry to the root, then sifts it down past its
				// smaller child.
				openHeap[1] = openHeap[openCount + 1];

				int parent = 1;
				while( true )
				{
					int smallest = parent;
					int left = 2 * parent;
					int right = left + 1;
					if( right <= openCount )
					{
						// Ties move the entry down, because the comparison uses greater-or-equal.
						if( nodeTotalCost[openHeap[parent]] >= nodeTotalCost[openHeap[left]] )
							smallest = left;
						if( nodeTotalCost[openHeap[smallest]] >= nodeTotalCost[openHeap[right]] )
							smallest = right;
					}
					else if( left <= openCount && nodeTotalCost[openHeap[parent]] >= nodeTotalCost[openHeap[left]] )
					{
						smallest = left;
					}

					if( smallest == parent )
						break;

					int temp = openHeap[parent];
					openHeap[parent] = openHeap[smallest];
					openHeap[smallest] = temp;
					parent = smallest;
				}

				//expand neighbours
				for( int y = currentY - 1; y <= currentY + 1; y++ )
				{
					for( int x = currentX - 1; x <= currentX + 1; x++ )
					{
						// Neighbours outside the grid or already closed are skipped.
						if( x == -1 || y == -1 || x == _mapGridSize.X || y == _mapGridSize.Y )
							continue;
						if( cellListMarks[x, y] == m_nCallCounter )
							continue;
						// The search stays within MaxFieldsDistance cells of the start on each
						// axis, which bounds the work on large grids.
						if( Math.Abs( x - start.X ) > Type.MaxFieldsDistance || Math.Abs( y - start.Y ) > Type.MaxFieldsDistance )
							continue;
						if( !CheckFreeLocationForUnitSize( new Vec2i( x, y ), unitSize ) )
							continue;

						//no corner cutting
						bool cornerBlocked = false;
						// A diagonal step is allowed only when both orthogonal cells it passes
						// between also fit the unit.
						if( x == currentX - 1 )
						{
							if( y == currentY - 1 )
							{
								cornerBlocked = !CheckFreeLocationForUnitSize( new Vec2i( currentX - 1, currentY ), unitSize ) ||
									!CheckFreeLocationForUnitSize( new Vec2i( currentX, currentY - 1 ), unitSize );
							}
							else if( y == currentY + 1 )
							{
								cornerBlocked = !CheckFreeLocationForUnitSize( new Vec2i( currentX, currentY + 1 ), unitSize ) ||
									!CheckFreeLocationForUnitSize( new Vec2i( currentX - 1, currentY ), unitSize );
							}
						}
						else if( x == currentX + 1 )
						{
							if( y == currentY - 1 )
							{
								cornerBlocked = !CheckFreeLocationForUnitSize( new Vec2i( currentX, currentY - 1 ), unitSize ) ||
									!CheckFreeLocationForUnitSize( new Vec2i( currentX + 1, currentY ), unitSize );
							}
							else if( y == currentY + 1 )
							{
								cornerBlocked = !CheckFreeLocationForUnitSize( new Vec2i( currentX + 1, currentY ), unitSize ) ||
									!CheckFreeLocationForUnitSize( new Vec2i( currentX, currentY + 1 ), unitSize );
							}
						}
						if( cornerBlocked )
							continue;

						int moveCost;
						if( Math.Abs( x - currentX ) == 1 && Math.Abs( y - currentY ) == 1 )
							moveCost = HVALUE + 4;
						else
							moveCost = HVALUE;

						// A cell not yet open gets a new node with its cost and parent, and is
						// sifted up into the heap.
						if( cellListMarks[x, y] != openMark )
						{
							nodeCount++;
							int index = openCount + 1;
							openHeap[index] = nodeCount;
							nodeX[nodeCount] = x;
							nodeY[nodeCount] = y;

							cellCost[x, y] = cellCost[currentX, currentY] + moveCost;
							// Manhattan distance in cells times 10. From (2,3) to goal (5,7) that
							// is 10 * (3 + 4) = 70.
							nodeHeuristic[nodeCount] = HVALUE * ( Math.Abs( x - goal.X ) + Math.Abs( y - goal.Y ) );
							nodeTotalCost[nodeCount] = cellCost[x, y] + nodeHeuristic[nodeCount];
							cellParentX[x, y] = currentX;
							cellParentY[x, y] = currentY;

							for( ; index != 1; index /= 2 )
							{
								if( nodeTotalCost[openHeap[index]] > nodeTotalCost[openHeap[index / 2]] )
									break;
								int temp = openHeap[index / 2];
								openHeap[index / 2] = openHeap[index];
								openHeap[index] = temp;
							}

							openCount++;
							cellListMarks[x, y] = openMark;
						}
						else
						{
							// An already open cell is re-parented only if reaching it through the
							// current cell is cheaper.
							int newCost = cellCost[currentX, currentY] + moveCost;
							if( newCost < cellCost[x, y] )
							{
								cellParentX[x, y] = currentX;
								cellParentY[x, y] = currentY;
								cellCost[x, y] = newCost;

								// The heap has no cell-to-slot index, so the node is found by a
								// linear scan. Since its total only drops, it is sifted up only.
								for( int n = 1; n <= openCount; n++ )
								{
									if( nodeX[openHeap[n]] == x && nodeY[openHeap[n]] == y )
									{
										nodeTotalCost[openHeap[n]] = cellCost[x, y] + nodeHeuristic[openHeap[n]];
										for( int index = n; index != 1; index /= 2 )
										{
											if( nodeTotalCost[openHeap[index]] >= nodeTotalCost[openHeap[index / 2]] )
												break;
											int temp = openHeap[index / 2];
											openHeap[index / 2] = openHeap[index];
											openHeap[index] = temp;
										}
										break;
									}
								}
							}
						}
					}
				}
			} while( cellListMarks[goal.X, goal.Y] != openMark );

			//count path length
			int pathX = goal.X;
			int pathY = goal.Y;
			do
			{
				// Walks parent links from the goal back to the start. pathLength ends as the
				// number of moves, not counting the start cell.
				int parentX = cellParentX[pathX, pathY];
				pathY = cellParentY[pathX, pathY];
				pathX = parentX;
				pathLength++;
			}
			while( pathX != start.X || pathY != start.Y );

			//store path from start to goal
			int pathIndex = pathLength - 1;

			// The second walk writes the goal at pathNodes[pathLength] down to the first step at
			// pathNodes[1]. From (0,0) to goal (2,1) via (1,1), this gives [1]=(1,1), [2]=(2,1)
			// and length 2.
			pathX = goal.X;
			pathY = goal.Y;
			do
			{
				pathNodes[pathIndex + 1] = new Vec2i( pathX, pathY );
				pathIndex--;
				int parentX = cellParentX[pathX, pathY];
				pathY = cellParentY[pathX, pathY];
				pathX = parentX;
			}
			while( pathX != start.X || pathY != start.Y );

			return pathLength;
		}

		/// <summary>
		/// Keeps only the cells where the step direction changes, plus the last cell, compacted
		/// into pathNodes[1..count]. The write index never passes the read index, so working in
		/// place loses nothing. Steps (1,0),(2,0),(3,1),(4,2) from (0,0) become (2,0),(4,2).
		/// </summary>
		int MergeStraightSegments( Vec2i start, int nSteps )
		{
			int count = 0;
			Vec2i previous = start;

			Vec2i lastDirection = pathNodes[1] - start;
			for( int n = 0; n < nSteps; n++ )
			{
				Vec2i current = pathNodes[n + 1];
				Vec2i direction = current - previous;
				// A direction change means the previous cell was a turning point.
				if( direction != lastDirection )
				{
					pathNodes[count++ + 1] = previous;
					lastDirection = direction;
				}
				previous = current;
			}
			// The final cell is always kept.
			pathNodes[count++ + 1] = pathNodes[nSteps];
			return count;
		}

		/// <summary>
		/// Offsets of the sample lines across the unit's width, reused between calls.
		/// </summary>
		Vec2[] unitLinePointsArray = new Vec2[3];

		/// <summary>
		/// Works in grid units. It walks from start to end in 0.1 steps and tests parallel sample
		/// lines offset sideways by 1.1 times half the unit width. It returns true if any sample
		/// falls outside the grid or in a blocked cell.
		/// </summary>
		bool LineIntersect( Vec2 startPosition, Vec2 endPosition, float internalUnitSize )
		{
			float step = 0.1f;
			Vec2 v = endPosition - startPosition;
			float length = v.NormalizeFast();
			Vec2 stepVector = v * step;
			int nLinePointsCount;
			float halfSize = internalUnitSize * 0.5f;
			// Units up to one cell wide use two edge lines; units up to two cells wide add the
			// centre line.
			if( internalUnitSize <= 1f )
			{
				nLinePointsCount = 2;

				unitLinePointsArray[0] = new Vec2( -v.Y, v.X ) * ( halfSize * 1.1f );
				unitLinePointsArray[1] = new Vec2( -v.Y, v.X ) * ( -halfSize * 1.1f );
			}
			else if( internalUnitSize <= 2f )
			{
				nLinePointsCount = 3;

				unitLinePointsArray[0] = new Vec2( -v.Y, v.X ) * ( halfSize * 1.1f );
				unitLinePointsArray[1] = new Vec2( -v.Y, v.X ) * ( -halfSize * 1.1f );
				unitLinePointsArray[2] = new Vec2( 0, 0 );
			}
			else
			{
				Log.Fatal( "GridPathFindSystem: LineIntersect: not implemented: internal unit size > 2" );
				return true;
			}

			float distance = 0f;
			Vec2 point = startPosition;
			while( distance < length )
			{
				for( int n = 0; n < nLinePointsCount; n++ )
				{
					//point of nth line
					Vec2i cell = new Vec2i( (int)( point.X + unitLinePointsArray[n].X ), (int)( point.Y + unitLinePointsArray[n].Y ) );

					// Leaving the grid counts as blocked.
					if( cell.X < 0 || cell.Y < 0 || cell.X >= _mapGridSize.X || cell.Y >= _mapGridSize.Y )
						return true;

					if( !CheckFreeLocation( cell ) )
						return true;
				}

				point += stepVector;
				distance += step;
			}

			return false;
		}

		/// <summary>
		/// String-pulling pass over pathNodes[0..nFinalPathCount-1]. From the current anchor, the
		/// next node is skipped while a straight line to the following node's centre stays clear.
		/// The anchor starts at the exact start position, not a cell centre.
		/// </summary>
		int SmoothPath( Vec2 startPosition, int nFinalPathCount, float internalUnitSize )
		{
			int count = 0;
			Vec2 point1 = startPosition;

			Vec2i vCurrent_1 = pathNodes[0];
			Vec2 vPoint2 = new Vec2( vCurrent_1.X + 0.5f, vCurrent_1.Y + 0.5f );

			for( int n = 1; n < nFinalPathCount; n++ )
			{
				Vec2i vCurrent_2 = pathNodes[n];
				Vec2 vPoint3 = new Vec2( vCurrent_2.X + 0.5f, vCurrent_2.Y + 0.5f );
				// When the line to the next node is blocked, the previous node is kept and becomes
				// the new anchor.
				if( LineIntersect( point1, vPoint3, internalUnitSize ) )
				{
					pathNodes[count++] = vCurrent_1;
					point1 = vPoint2;
				}

				vCurrent_1 = vCurrent_2;
				vPoint2 = vPoint3;
			}

			// The last node, the goal cell, is always kept.
			pathNodes[count++] = vCurrent_1;
			return count;
		}

		/// <summary>
		/// Finds a path on the motion grid.
		/// </summary>
		/// <param name="unitSize">Size in meters, with which find path.</param>
		/// <param name="start">Initial position of path finding.</param>
		/// <param name="end">Destination point of path finding.</param>
		/// <param name="smooth">Smooth the result path.</param>
		/// <param name="path">Result path.</param>
		public bool DoFind( float unitSize, Vec2 start, Vec2 end, bool smooth, List<Vec2> path )
		{
			// On false the path is empty, because it is cleared just below.
			if( !initialized )
				CreateGrid();

			path.Clear();

			float internalUnitSize = unitSize * Type.InverseFieldSize;
			// Converts the unit size to whole cells, rounding up. A size of 0.8 with FieldSize 0.5
			// gives 1.6, so 2 cells.
			int nInternalUnitSize = (int)( internalUnitSize + 0.99999f );
			if( nInternalUnitSize == 0 )
				Log.Fatal( "nInternalUnitSize = 0" );

			// Positions in grid units; the integer cell is taken by truncation.
			Vec2 startInGrid = ( start - _gridMin.ToVec2() ) * Type.InverseFieldSize;
			Vec2 endInGrid = ( end - _gridMin.ToVec2() ) * Type.InverseFieldSize;
			Vec2i p1 = new Vec2i( (int)startInGrid.X, (int)startInGrid.Y );
			Vec2i p2 = new Vec2i( (int)endInGrid.X, (int)endInGrid.Y );

			// Unlike the conversion helpers, start and end are not clamped, so points off the grid
			// fail.
			if( p1.X < 0 || p1.X >= _mapGridSize.X || p1.Y < 0 || p1.Y >= _mapGridSize.Y )
				return false;
			if( p2.X < 0 || p2.X >= _mapGridSize.X || p2.Y < 0 || p2.Y >= _mapGridSize.Y )
				return false;

			int nFinalPathCount = FindGridPath( p1, p2, nInternalUnitSize );
			if( nFinalPathCount == 0 )
				return false;

			if( smooth )
			{
				// Straight runs are merged before smoothing, so SmoothPath only tests turning
				// points.
				nFinalPathCount = MergeStraightSegments( p1, nFinalPathCount );
				if( nFinalPathCount == 0 )
					return false;
			}

			//add start point
			pathNodes[0] = p1;

			// Index 0 now holds the start cell, which SmoothPath and the output loop read. The
			// count passed to SmoothPath therefore includes it.
			if( smooth )
			{
				nFinalPathCount = SmoothPath( startInGrid, nFinalPathCount + 1, internalUnitSize );
				if( nFinalPathCount == 0 )
					return false;
			}

			// Cells become world positions at their centres. With gridMin (-50,-50) and FieldSize
			// 0.5, cell (3,4) maps to (-48.25, -47.75).
			for( int n = 0; n < nFinalPathCount; n++ )
			{
				Vec2 vPathPoint = new Vec2( pathNodes[n].X, pathNodes[n].Y )
					+ new Vec2( 0.5f, 0.5f );
				path.Add( vPathPoint * Type.FieldSize + _gridMin.ToVec2() );
			}

			// Without smoothing, the output is the start cell plus every step except the goal
			// cell, which is replaced by the exact end. With smoothing, the output ends at the
			// goal cell centre.
			if( !smooth )
			{
				//add last point
				path.Add( end );
			}

			return true;
		}

		/// <summary>
		/// Gets the height of ground for given position.
		/// </summary>
		/// <param name="pos">Position.</param>
		public float GetMotionMapHeight( Vec2 pos )
		{
			// Casts a vertical ray straight up through the map from z -1000, retrying 0.1 to the
			// side along X and then along Y if nothing is hit. It returns 0 when all three casts
			// miss.
			RayCastResult[] piercingResult = null;
			for( int n = 0; n < 3; n++ )
			{
				Vec2 diff = Vec2.Zero;
				switch( n )
				{
				case 0:
					break;
				case 1:
					diff = new Vec2( 0.1f, 0 );
					break;
				case 2:
					diff = new Vec2( 0, 0.1f );
					break;
				}
				piercingResult = PhysicsWorld.Instance.RayCastPiercing( new Ray( new Vec3( pos.X + diff.X, pos.Y + diff.Y, -1000 ),
					new Vec3( .001f + diff.X, .001f + diff.Y, 2000 ) ), (int)ContactGroup.CastOnlyStaticGeometry );

				if( piercingResult.Length != 0 )
					break;
			}

			if( piercingResult.Length == 0 )
				return 0;

			//get low position
			bool found = false;
			float position = -1000;
			// Returns the Z of the first hit, in result order, whose next hit lies more than
			// MaxMotionHeight above it. Otherwise it returns the last hit's Z. Hits at Z 0, 0.3
			// and 5 with MaxMotionHeight 2 give 0.3.
			foreach( RayCastResult result in piercingResult )
			{
				if( found )
				{
					if( result.Position.Z - position > Type.MaxMotionHeight )
						return position;
					else
						found = false;
				}

				if( !found )
				{
					found = true;
					position = result.Position.Z;
				}
			}

			if( found )
				return position;

			if( piercingResult.Length != 0 )
				return piercingResult[0].Position.Z;
			return 0;
		}

		/// <summary>
		/// Draws three stacked lines at 0.2, 0.4 and 0.6 above the ground height of each end.
		/// </summary>
		void DebugDrawPathTangetLine( Camera camera, Vec2 p1, Vec2 p2 )
		{
			float h1 = GetMotionMapHeight( p1 );
			float h2 = GetMotionMapHeight( p2 );

			for( int n = 1; n <= 3; n++ )
			{
				camera.DebugGeometry.AddLine( new Vec3( p1.X, p1.Y, h1 + 0.2f * n ), new Vec3( p2.X, p2.Y, h2 + 0.2f * n ) );
			}
		}

		void DebugDrawPathDrawTangetLine( Camera camera, Vec2 p1, Vec2 p2 )
		{
			//drawing tangent
			for( int c = 1; c < 2; c++ )
			{
				// Splits the segment into 1-unit world pieces, the last one ending at p2, so the
				// drawn lines follow the terrain height. The enclosing loop runs once.
				Vec2 direction = p2 - p1;
				float length = direction.NormalizeFast();
				Vec2 step = direction * 1f;
				float distance = 0;
				Vec2 current = p1;
				while( distance < length )
				{
					distance += 1;
					Vec2 next = current + step;
					if( distance > length )
						next = p2;

					DebugDrawPathTangetLine( camera, current, next );

					current += step;
				}
			}
		}

		/// <summary>
		/// For each path point, draws a green arrow pointing down to it and a terrain-following
		/// line from the previous point, starting at startPosition.
		/// </summary>
		public void DebugDrawPath( Camera camera, Vec2 startPosition, List<Vec2> path, ColorValue linesColor )
		{
			Vec3 offset = new Vec3( 0, 0, 0.2f );
			Vec3 previousPosition = new Vec3( startPosition.X, startPosition.Y, GetMotionMapHeight( startPosition ) );
			foreach( Vec2 point in path )
			{
				Vec3 p = previousPosition;
				Vec3 position = new Vec3( point.X, point.Y, GetMotionMapHeight( point ) );

				camera.DebugGeometry.Color = new ColorValue( 0, 1, 0 );
				camera.DebugGeometry.AddArrow( position + new Vec3( 0, 0, 1.5f ), position + offset );

				camera.DebugGeometry.Color = linesColor;
				DebugDrawPathDrawTangetLine( camera, p.ToVec2(), position.ToVec2() );

				previousPosition = position;
			}
		}

		/// <summary>
		/// Searches square rings of growing radius around the cell. For each offset m from 0 to n
		/// it tests the eight symmetric points on the ring, so cells near the ring's axis lines are
		/// found before its corners. It returns the first block corner that fits, or the original
		/// cell if none does.
		/// </summary>
		Vec2i FindNearestEmptyPosition( Vec2i position, int unitSize )
		{
			if( CheckFreeLocationForUnitSize( position, unitSize ) )
				return position;

			int n = 1;
			while( n < Math.Max( _mapGridSize.X, _mapGridSize.Y ) )
			{
				for( int m = 0; m <= n; m++ )
				{
					Vec2i p = position + new Vec2i( m, -n );
					if( CheckFreeLocationForUnitSize( p, unitSize ) )
						return p;

					p = position + new Vec2i( m, n );
					if( CheckFreeLocationForUnitSize( p, unitSize ) )
						return p;

					p = position + new Vec2i( -m, -n );
					if( CheckFreeLocationForUnitSize( p, unitSize ) )
						return p;

					p = position + new Vec2i( -m, n );
					if( CheckFreeLocationForUnitSize( p, unitSize ) )
						return p;

					p = position + new Vec2i( -n, m );
					if( CheckFreeLocationForUnitSize( p, unitSize ) )
						return p;

					p = position + new Vec2i( n, m );
					if( CheckFreeLocationForUnitSize( p, unitSize ) )
						return p;

					p = position + new Vec2i( -n, -m );
					if( CheckFreeLocationForUnitSize( p, unitSize ) )
						return p;

					p = position + new Vec2i( n, -m );
					if( CheckFreeLocationForUnitSize( p, unitSize ) )
						return p;
				}
				n++;
			}

			//no free cell on the whole grid
			return position;
		}

		/// <summary>
		/// Clamps the position to the grid, searches for a cell where a unit of the rounded-up size
		/// fits, and returns the world centre of that single cell. For units wider than one cell,
		/// that cell is the block's minimum corner.
		/// </summary>
		public Vec2 GetNearestFreePosition( Vec2 pos, float unitSize )
		{
			if( !initialized )
				CreateGrid();

			int nInternalUnitSize = (int)( unitSize * Type.InverseFieldSize + 0.99999f );
			Vec2i newPos = FindNearestEmptyPosition( WorldPositionToGridIndices( pos ), nInternalUnitSize );
			Vec2 retPos = newPos.ToVec2() * Type.FieldSize + _gridMin.ToVec2();
			retPos.X += Type.FieldSize * 0.5f;
			retPos.Y += Type.FieldSize * 0.5f;

			return retPos;
		}
	}
}
