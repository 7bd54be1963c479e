/*
 * Runs an in-game terminal GUI for a skirmish demo. Spawn buttons create units on the right
 * (positive X) or left (negative X) of the map. One combo box picks the view: one of two named map
 * cameras, or one of the player's spawned units. A second combo box sets the size of a render
 * texture that a private camera draws into; that texture becomes the background of a client
 * control. Mouse events on that control select friendly units with a click or a drag rectangle,
 * and a right click gives move or attack orders to their AI. The owner's events drive the rest:
 * PostCreated wires the controls, Render refreshes the camera, RelatedEntityDelete keeps the unit
 * lists in sync, and Destroying releases the camera resources.
 */
using System;
using System.Collections.Generic;
using Engine;
using Engine.MathEx;
using Engine.PhysicsSystem;
using Engine.Renderer;
using Engine.EntitySystem;
using Engine.EntitySystem.LogicSystem;
using Engine.FileSystem;
using Engine.UISystem;
using Engine.MapSystem;
using Engine.SoundSystem;
using GameEntities;
using Map = Engine.MapSystem.Map;

namespace Maps_SkirmishDemo_LogicSystem_LogicSystemScripts
{
	/// <summary>
	/// Logic script bound to one GameGuiObject. The constructor forwards the owner's events to the
	/// methods of the same name, but only while LogicSystemManager.Instance exists.
	/// </summary>
	public class Terminal_0 : LogicEntityObject
	{
		GameGuiObject __ownerEntity;

		/// <summary>
		/// These are found by name in PostCreated and stay null until then, so every handler that
		/// uses them relies on PostCreated having run first.
		/// </summary>
		public EComboBox camerasComboBox;
		public EComboBox cameraTextureSizeComboBox;
		public EControl cameraClientControl;

		/// <summary>
		/// True from a left mouse down until the matching mouse up. The start point is in the
		/// client control's local coordinates, and clientControl_RenderUI converts it to screen
		/// space for drawing.
		/// </summary>
		public bool selectionRectangle = false;
		public Vec2 selectionRectangleStart;

		/// <summary>
		/// Created together in CreateCamera and released together in DestroyCamera. When the size
		/// is "Off", camera stays null, and the mouse and UI-render handlers return early.
		/// </summary>
		public Texture cameraTexture;
		public Camera camera;
		public RenderTexture renderTexture;
		public Viewport viewport;

		/// <summary>
		/// Units spawned by ourUnits_Click. Only these can be selected, and each one is also listed
		/// as an entry in the cameras combo box.
		/// </summary>
		List<Unit> ourUnits = new List<Unit>();

		/// <summary>
		/// Filled only from ourUnits through SetSelectUnit, whose Contains check keeps duplicates
		/// out.
		/// </summary>
		List<Unit> selectedUnits = new List<Unit>();

		/////////////////////////////////////////

		public Terminal_0( GameGuiObject ownerEntity )
			: base( ownerEntity )
		{
			__ownerEntity = ownerEntity;

			ownerEntity.PostCreated += delegate( Entity __entity, bool loaded )
			{
				if( LogicSystemManager.Instance != null )
					PostCreated( loaded );
			};

			ownerEntity.Destroying += delegate( Entity __entity )
			{
				if( LogicSystemManager.Instance != null )
					Destroying();
			};

			ownerEntity.RelatedEntityDelete += delegate( Entity __entity, Entity deletedEntity )
			{
				if( LogicSystemManager.Instance != null )
					RelatedEntityDelete( deletedEntity );
			};

			ownerEntity.Render += delegate( MapObject __entity, Camera camera )
			{
				if( LogicSystemManager.Instance != null )
					Render( camera );
			};
		}

		public new GameGuiObject Owner
		{
			get { return __ownerEntity; }
		}

		/// <summary>
		/// Casts a ray from the terminal camera through the mouse position and takes the unit the
		/// callback accepts. It skips the unit picked in the cameras combo box, so a unit's own
		/// view cannot target that unit. The callback returns false once it has a unit and true to
		/// keep looking. Returns null when no unit qualifies.
		/// </summary>
		Unit GetUnitByCursor()
		{
			Unit retUnit = null;

			Ray ray = camera.GetCameraToViewportRay( cameraClientControl.MousePosition );
			Map.Instance.GetObjects( ray, delegate( MapObject obj, float scale )
				{
					Unit unit = obj as Unit;

					if( unit != null && camerasComboBox.SelectedItem != unit )
					{
						retUnit = unit;
						return false;
					}

					return true;
				} );

			return retUnit;
		}

		/// <summary>
		/// Physics ray cast along the same mouse ray. When nothing is hit, the method returns false
		/// and leaves position at Vec3.Zero.
		/// </summary>
		bool GetCollisionPositionByCursor( out Vec3 position )
		{
			position = Vec3.Zero;

			Ray ray = camera.GetCameraToViewportRay( cameraClientControl.MousePosition );
			RayCastResult result = PhysicsWorld.Instance.RayCast( ray, 4 );
			if( result.Shape == null )
				return false;

			position = result.Position;
			return true;
		}

		/// <summary>
		/// A left press begins a selection rectangle. A right press gives orders, but only when at
		/// least one unit is selected.
		/// </summary>
		void clientControl_MouseDown( object sender, EMouseButtons button )
		{
			if( camera == null )
				return;

			if( button == EMouseButtons.Left )
			{
				selectionRectangle = true;
				selectionRectangleStart = cameraClientControl.MousePosition;
			}

			if( button == EMouseButtons.Right && selectedUnits.Count != 0 )
			{
				Unit unit = GetUnitByCursor();
				Vec3 collisionPosition;
				bool foundCollision = GetCollisionPositionByCursor( out collisionPosition );

				//Select object or position in map
				if( unit != null )
				{
					// If the surface hit is closer to the camera than the unit, the click landed
					// on geometry in front of the unit, so the unit is dropped. For example, with
					// a hit 12 units away and the unit 20 away, the order becomes a move to the
					// hit point.
					if( foundCollision )
					{
						Vec3 v = collisionPosition - camera.Position;
						if( v.Length() < ( unit.Position - camera.Position ).Length() )
							unit = null;
					}
				}

				//Send to action
				if( unit != null || foundCollision )
				{
					// Each selected unit gets a forced move toward the target unit or the clicked
					// point. If the target unit is in another faction than the player, the move is
					// swapped for a forced attack plus an empty move value. Otherwise any forced
					// attack is cleared.
					foreach( Unit selectedUnit in selectedUnits )
					{
						GameCharacterAI ai = (GameCharacterAI)selectedUnit.Intellect;

						if( unit != null )
							ai.ForceTaskMove = new GameCharacterAI.TaskMoveValue( unit );
						else
							ai.ForceTaskMove = new GameCharacterAI.TaskMoveValue( collisionPosition );

						if( unit != null && unit.Intellect.Faction != PlayerIntellect.Instance.Faction )
						{
							ai.ForceTaskAttack = unit;
							ai.ForceTaskMove = new GameCharacterAI.TaskMoveValue( null );
						}
						else
							ai.ForceTaskAttack = null;
					}
				}


				//play sound
				{
					// The beep plays on every right click that has a selection, even when neither
					// a unit nor a surface was found.
					Sound sound = SoundWorld.Instance.SoundCreate( "Sounds/Beep.ogg", SoundMode.Mode2D );
					if( sound != null )
						SoundWorld.Instance.SoundPlay( sound, EngineApp.Instance.DefaultSoundChannelGroup, 1.0f );
				}

			}

		}

		void clientControl_MouseUp( object sender, EMouseButtons button )
		{
			if( camera == null )
				return;

			if( selectionRectangle && button == EMouseButtons.Left )
			{
				selectionRectangle = false;

				// Holding Shift keeps the current selection, so the units picked below are added
				// to it.
				if( !EngineApp.Instance.IsKeyPressed( EKeys.Shift ) )
					ClearSelectedUnits();

				Rect rectangle = new Rect( selectionRectangleStart );
				rectangle.Add( cameraClientControl.MousePosition );

				Vec2 rectangleSize = rectangle.Size;

				// A drag counts only when its width or height is over .005 in control coordinates.
				// A 0.003 by 0.004 drag, for example, is treated as a click and picks the single
				// unit under the cursor.
				if( Math.Abs( rectangleSize.X ) > .005f || Math.Abs( rectangle.Size.Y ) > .005f )
				{
					//select by rectangle

					Map.Instance.GetObjectsByScreenRectangle( camera, rectangle, delegate( MapObject obj )
						{
							Unit unit = obj as Unit;
							if( unit == null )
								return;
							//select only our units
							if( !ourUnits.Contains( unit ) )
								return;

							SetSelectUnit( unit, true );
						} );

				}
				else
				{
					//select by mouse

					Unit unit = GetUnitByCursor();
					if( unit != null && ourUnits.Contains( unit ) )
						SetSelectUnit( unit, true );
				}
			}

		}

		/// <summary>
		/// All four spawn buttons on each side share one handler, which reads the button's Text as
		/// the entity type name.
		/// </summary>
		public void PostCreated( bool loaded )
		{
			//buttons
			( (EButton)Owner.MainControl.Controls[ "OurUnitsZombie" ] ).Click += ourUnits_Click;
			( (EButton)Owner.MainControl.Controls[ "OurUnitsBug" ] ).Click += ourUnits_Click;
			( (EButton)Owner.MainControl.Controls[ "OurUnitsRobot" ] ).Click += ourUnits_Click;
			( (EButton)Owner.MainControl.Controls[ "OurUnitsTurret" ] ).Click += ourUnits_Click;
			( (EButton)Owner.MainControl.Controls[ "EnemyUnitsZombie" ] ).Click += enemyUnits_Click;
			( (EButton)Owner.MainControl.Controls[ "EnemyUnitsBug" ] ).Click += enemyUnits_Click;
			( (EButton)Owner.MainControl.Controls[ "EnemyUnitsRobot" ] ).Click += enemyUnits_Click;
			( (EButton)Owner.MainControl.Controls[ "EnemyUnitsTurret" ] ).Click += enemyUnits_Click;
			( (EButton)Owner.MainControl.Controls[ "Clear" ] ).Click += clear_Click;

			//camera
			camerasComboBox = (EComboBox)Owner.MainControl.Controls[ "Cameras" ];
			UpdateCamerasComboBox();

			cameraTextureSizeComboBox = (EComboBox)Owner.MainControl.Controls[ "CameraTextureSize" ];
			cameraTextureSizeComboBox.SelectedIndexChange += cameraTextureSizeComboBox_SelectedIndexChange;

			// This must be assigned before the size combo box gets its starting index below. The
			// change handler subscribed above calls CreateCamera, which writes
			// cameraClientControl.BackTexture.
			cameraClientControl = Owner.MainControl.Controls[ "Camera" ].Controls[ "ClientControl" ];
			cameraClientControl.MouseDown += clientControl_MouseDown;
			cameraClientControl.MouseUp += clientControl_MouseUp;
			cameraClientControl.RenderUI += clientControl_RenderUI;

			cameraTextureSizeComboBox.Items.Add( "Off" );
			cameraTextureSizeComboBox.Items.Add( "256x256" );
			cameraTextureSizeComboBox.Items.Add( "512x512" );
			cameraTextureSizeComboBox.Items.Add( "1024x1024" );
			// Index 3 (1024x1024) is used when the video mode is at least 1024 wide. Otherwise
			// index 2 (512x512) is used.
			if( EngineApp.Instance.VideoMode.Size.X >= 1024 )
				cameraTextureSizeComboBox.SelectedIndex = 3;
			else
				cameraTextureSizeComboBox.SelectedIndex = 2;

			//commands
			( (EButton)Owner.MainControl.Controls[ "Die" ] ).Click += die_Click;

			//timers
			Owner.AddTimer();
		}

		public void Destroying()
		{
			DestroyCamera();
		}

		/// <summary>
		/// The old texture, camera and viewport are destroyed first, so a size change never keeps
		/// two sets. Index 0 ("Off") leaves everything null.
		/// </summary>
		public void CreateCamera()
		{
			//destroy old
			DestroyCamera();

			//create new
			if( cameraTextureSizeComboBox.SelectedIndex != 0 )
			{
				// Index 1 gives 2^0*256 = 256, index 2 gives 512, and index 3 gives 1024, matching
				// the combo box labels.
				int size = (int)Math.Pow( 2, cameraTextureSizeComboBox.SelectedIndex - 1 ) * 256;

				cameraTexture = TextureManager.Instance.Create( TextureManager.Instance.GetUniqueName( "SkirmishDemoCameraTestTexture" ), Texture.Type.Type2D, new Vec2i( size, size ), 1, 0, PixelFormat.R8G8B8, Texture.Usage.RenderTarget );
				renderTexture = cameraTexture.GetBuffer().GetRenderTarget();

				camera = SceneManager.Instance.CreateCamera();
				camera.NearClipDistance = .1f;
				camera.FarClipDistance = 1000;
				camera.AspectRatio = 1.333f;

				viewport = renderTexture.AddViewport( camera );
				viewport.ShadowsEnabled = false;

				RendererWorld.Instance.DefaultViewport.GetCompositorInstance( "HDR" );

				//cameraClientControl
				cameraClientControl.BackTexture = cameraTexture;
			}
		}

		public void DestroyCamera()
		{
			// The control's background is cleared before the texture is disposed, so it no longer
			// refers to that texture. The viewport and camera go next, and then the texture, whose
			// buffer renderTexture was taken from.
			cameraClientControl.BackTexture = null;

			if( cameraTexture != null )
			{
				viewport.Dispose();
				viewport = null;

				camera.Dispose();
				camera = null;

				renderTexture = null;

				cameraTexture.Dispose();
				cameraTexture = null;
			}
		}

		/// <summary>
		/// A deleted unit leaves the selection, which also drops its relationship. It also leaves
		/// ourUnits; the camera list is rebuilt only if the unit was actually in ourUnits.
		/// </summary>
		public void RelatedEntityDelete( Entity deletedEntity )
		{
			Unit unit = deletedEntity as Unit;
			if( unit != null )
			{
				if( selectedUnits.Contains( unit ) )
					SetSelectUnit( unit, false );

				if( ourUnits.Remove( unit ) )
					UpdateCamerasComboBox();
			}
		}

		/// <summary>
		/// Deletes every direct map child tagged "AllowClear" (all units spawned by this terminal)
		/// and every Corpse.
		/// </summary>
		public void clear_Click( EButton sender )
		{
			//clear all corpses, projectiles, additional objects

			foreach( Entity entity in Map.Instance.Children )
			{
				string userData = entity.UserData as string;

				if( userData != null && userData == "AllowClear" )
					entity.SetDeleted();
				else if( entity is Corpse )
					entity.SetDeleted();
			}
		}

		/// <summary>
		/// One unit is spawned per row, with y going from yOffset up to 11 in steps of yStep. The
		/// default gives rows -10, -5, 0, 5 and 10 (five units). Robot gives rows -10 and 3 (two
		/// units). Turret gives only row 0, because 20 is past 11.
		/// </summary>
		public void ourUnits_Click( EButton sender )
		{
			string type = sender.Text;

			int yOffset = -10;
			int yStep = 5;
			if( type == "Robot" )
				yStep = 13;
			else if( type == "Turret" )
			{
				yOffset = 0;
				yStep = 20;
			}

			EntityType entityType = EntityTypes.Instance.GetByName( type );

			for( float y = yOffset; y <= 11; y += yStep )
			{
				//find place
				bool spawnReady = false;
				Vec3 spawnPosition = Vec3.Zero;

				// Tries x = 10 through 19 and takes the first spot whose 3 by 3 by 10 box contains
				// no object with a physics model. If all ten spots are blocked, that row spawns
				// nothing.
				for( float x = 10; x < 20; x++ )
				{
					Vec3 position = new Vec3( x, y, 1.7f );
					Bounds bounds = new Bounds( position - new Vec3( 1.5f, 1.5f, 5 ), position + new Vec3( 1.5f, 1.5f, 5 ) );

					bool free = true;
					Map.Instance.GetObjects( bounds, delegate( MapObject o )
						{
							if( o.PhysicsModel != null )
								free = false;
						} );

					if( free )
					{
						spawnReady = true;
						spawnPosition = position;
						break;
					}
				}

				if( spawnReady )
				{
					Unit unit = (Unit)Entities.Instance.Create( entityType, Map.Instance );
					unit.UserData = "AllowClear";
					unit.Position = spawnPosition;
					// Characters are turned to face negative X, toward the enemy spawn side. Other
					// units are given a 180-degree Angles rotation instead. Both are set before
					// PostCreate.
					if( unit is Character )
						( (Character)unit ).SetTurnToPosition( unit.Position + new Vec3( -10, 0, 0 ) );
					else
						unit.Rotation = new Angles( 0, 0, 180 ).ToQuat();
					unit.PostCreate();

					GameCharacterAI ai = (GameCharacterAI)unit.Intellect;
					if( ai != null )
						ai.Faction = PlayerIntellect.Instance.Faction;
					ourUnits.Add( unit );
					// The relationship makes the owner raise RelatedEntityDelete when this unit is
					// deleted, which keeps ourUnits current.
					Owner.AddRelationship( unit );
				}
			}

			UpdateCamerasComboBox();
		}

		/// <summary>
		/// Mirrors ourUnits_Click but scans x from -10 down to -20. These units get no facing, no
		/// faction and no tracking, so they never enter ourUnits and cannot be selected.
		/// </summary>
		public void enemyUnits_Click( EButton sender )
		{
			string type = sender.Text;

			int yOffset = -10;
			int yStep = 5;
			if( type == "Robot" )
				yStep = 13;
			else if( type == "Turret" )
			{
				yOffset = 0;
				yStep = 20;
			}

			EntityType entityType = EntityTypes.Instance.GetByName( type );

			for( float y = yOffset; y <= 11; y += yStep )
			{
				//find place
				bool spawnReady = false;
				Vec3 spawnPosition = Vec3.Zero;

				for( float x = -10; x >= -20; x-- )
				{
					Vec3 position = new Vec3( x, y, 1.7f );
					Bounds bounds = new Bounds( position - new Vec3( 1.5f, 1.5f, 5 ), position + new Vec3( 1.5f, 1.5f, 5 ) );

					bool free = true;
					Map.Instance.GetObjects( bounds, delegate( MapObject o )
						{
							if( o.PhysicsModel != null )
								free = false;
						} );

					if( free )
					{
						spawnReady = true;
						spawnPosition = position;
						break;
					}
				}

				if( spawnReady )
				{
					Unit unit = (Unit)Entities.Instance.Create( entityType, Map.Instance );
					unit.UserData = "AllowClear";
					unit.Position = spawnPosition;
					unit.PostCreate();
				}
			}
		}

		/// <summary>
		/// Item order is fixed: 0 is Side, 1 is Perspective, and 2 onward are units. UpdateCamera
		/// depends on this order. The previous selection is restored by object; if it is gone (a
		/// deleted unit, or the first fill), the index is -1 and falls back to Side.
		/// </summary>
		public void UpdateCamerasComboBox()
		{
			object selectedItem = camerasComboBox.SelectedItem;

			camerasComboBox.Items.Clear();
			camerasComboBox.Items.Add( "Side" );
			camerasComboBox.Items.Add( "Perspective" );

			foreach( Unit unit in ourUnits )
				camerasComboBox.Items.Add( unit );

			camerasComboBox.SelectedItem = selectedItem;
			if( camerasComboBox.SelectedIndex == -1 )
				camerasComboBox.SelectedIndex = 0;
		}

		public void cameraTextureSizeComboBox_SelectedIndexChange( EComboBox sender )
		{
			CreateCamera();
		}

		public void die_Click( EButton sender )
		{
			foreach( Unit unit in selectedUnits )
				unit.Die();
		}

		/// <summary>
		/// Shows the selection count, or "(None)", and enables the Die button only when a unit is
		/// selected.
		/// </summary>
		public void UpdateUnitsInfoControls()
		{
			string unitsText = selectedUnits.Count != 0 ? selectedUnits.Count.ToString() : "(None)";
			Owner.MainControl.Controls[ "SelectedUnits" ].Text = unitsText;

			//commands
			Owner.MainControl.Controls[ "Die" ].Enable = !( selectedUnits.Count == 0 );
		}

		/// <summary>
		/// Selecting adds a relationship so a later deletion is reported, and it clears any forced
		/// attack. Deselecting removes the relationship. Both paths refresh the info controls.
		/// </summary>
		public void SetSelectUnit( Unit unit, bool select )
		{
			if( select )
			{
				if( selectedUnits.Contains( unit ) )
					return;
				Owner.AddRelationship( unit );
				GameCharacterAI ai = (GameCharacterAI)unit.Intellect;
				if( ai != null )
					ai.ForceTaskAttack = null;
				selectedUnits.Add( unit );
			}
			else
			{
				selectedUnits.Remove( unit );
				Owner.RemoveRelationship( unit );
			}

			UpdateUnitsInfoControls();
		}

		public void ClearSelectedUnits()
		{
			// Removes from the end each time until the list is empty, calling SetSelectUnit so
			// every relationship is also dropped.
			while( selectedUnits.Count != 0 )
				SetSelectUnit( selectedUnits[ selectedUnits.Count - 1 ], false );
		}

		/// <summary>
		/// Draws four thin quads along the left, top, right and bottom edges, each clipped to
		/// clipRectangle. Sizes are in screen units, with the vertical thickness slightly larger.
		/// </summary>
		public void RenderRectangleBorder( GuiRenderer renderer, Rect rectangle, ColorValue color, Rect clipRectangle )
		{
			Vec2 leftTop = rectangle.LeftTop;
			Vec2 rightBottom = rectangle.RightBottom;
			Vec2 borderSize = new Vec2( .0015f, .0019995f );

			renderer.AddQuad( new Rect( leftTop, new Vec2( leftTop.X + borderSize.X, rightBottom.Y ) ), color, clipRectangle );
			renderer.AddQuad( new Rect( leftTop, new Vec2( rightBottom.X, leftTop.Y + borderSize.Y ) ), color, clipRectangle );
			renderer.AddQuad( new Rect( new Vec2( rightBottom.X - borderSize.X, leftTop.Y ), rightBottom ), color, clipRectangle );
			renderer.AddQuad( new Rect( new Vec2( leftTop.X, rightBottom.Y - borderSize.Y ), rightBottom ), color, clipRectangle );
		}

		public void RenderUnitBorder( GuiRenderer renderer, Unit unit, ColorValue color, Rect clipRectangle )
		{
			Vec3[] points = new Vec3[ 8 ];
			// The box is the unit's interpolated position grown by .7. Its eight corners are
			// projected, and the 2D rectangle around them is framed.
			Bounds unitBounds = new Bounds( unit.GetInterpolatedPosition() );
			unitBounds.Expand( .7f );
			unitBounds.ToPoints( ref points );

			Rect screenRectangle = Rect.Cleared;
			for( int n = 0; n < 8; n++ )
			{
				Vec2 screenPos = camera.ProjectToScreenCoordinates( points[ n ] );
				// A projected X of exactly 0 is treated as off-screen, and the whole border is
				// skipped rather than drawn partly.
				if( screenPos.X == 0 )
				{
					screenRectangle = Rect.Cleared;
					break;
				}
				screenRectangle.Add( screenPos );
			}

			if( !screenRectangle.IsCleared() )
				RenderRectangleBorder( renderer, cameraClientControl.LocalToScreen( screenRectangle ), color, clipRectangle );
		}

		/// <summary>
		/// Draws a grey frame around the unit under the cursor, green frames around selected units,
		/// a marker for each selected unit's target, and the drag rectangle while it is active.
		/// </summary>
		public void clientControl_RenderUI( EControl sender, GuiRenderer renderer )
		{
			if( camera == null )
				return;

			Rect clipRectangle = sender.GetScreenRectangle();

			Unit cursorUnit = GetUnitByCursor();
			if( cursorUnit != null )
				RenderUnitBorder( renderer, cursorUnit, new ColorValue( 0.7f, 0.7f, 0.7f, 0.7f ), clipRectangle );

			//draw selected units border
			foreach( Unit unit in selectedUnits )
			{
				RenderUnitBorder( renderer, unit, new ColorValue( 0, 1, 0 ), clipRectangle );

				GameCharacterAI ai = (GameCharacterAI)unit.Intellect;
				if( ai != null )
				{
					// Units with neither a move task nor an attack task get no marker. An attack
					// marks the target in red. A move is marked in green at the moving target, or
					// at the fixed point when there is none.
					if( !ai.TaskMove.IsInitialized && ai.TaskAttack == null )
						continue;

					Vec3 taskPosition;
					ColorValue taskColor;

					if( ai.TaskAttack != null )
					{
						taskPosition = ai.TaskAttack.GetInterpolatedPosition();
						taskColor = new ColorValue( 1, 0, 0 );
					}
					else
					{
						if( ai.TaskMove.Dynamic != null )
							taskPosition = ai.TaskMove.Dynamic.GetInterpolatedPosition();
						else
							taskPosition = ai.TaskMove.Position;
						taskColor = new ColorValue( 0, 1, 0 );
					}

					Vec2 screenPosition = camera.ProjectToScreenCoordinates( taskPosition );
					if( screenPosition.X != 0 )
					{
						Vec2 screenPositionLoc = cameraClientControl.LocalToScreen( screenPosition );
						// A square-looking marker 0.01 wide, centred on the projected target
						// position.
						Vec2 markerSize = new Vec2( .01f, .0133299995f );
						renderer.AddQuad( new Rect( screenPositionLoc - markerSize * .5f, screenPositionLoc + markerSize * .5f ), taskColor, clipRectangle );
					}

				}
			}

			//draw selection rectangle
			if( selectionRectangle )
			{
				Rect r = new Rect( selectionRectangleStart );
				r.Add( cameraClientControl.MousePosition );

				r = cameraClientControl.LocalToScreen( r );

				renderer.AddQuad( r, new ColorValue( 0, 0, 0, .2f ) );
				RenderRectangleBorder( renderer, r, new ColorValue( 0, 1, 0 ), clipRectangle );
			}
		}

		/// <summary>
		/// Called through Render. The terminal texture is redrawn only when the terminal's box is
		/// inside the main camera's frustum and the main camera is on the negative side of the
		/// plane through box corners 0, 1 and 2. Otherwise AutoUpdate stays off.
		/// </summary>
		public void UpdateCamera()
		{
			//update cameraController
			object selectedItem = camerasComboBox.SelectedItem;

			//update camera texture
			if( renderTexture != null )
			{
				Camera defaultCamera = RendererWorld.Instance.DefaultCamera;
				renderTexture.AutoUpdate = false;

				In3dControlManager manager = Owner.ControlManager;
				Box box = new Box( manager.Position3D, manager.Scale3D * .5f, manager.Rotation3D.ToMat3() );

				if( defaultCamera.IsIntersectsFast( box.ToBounds() ) )
				{
					//in camera frustum

					//check visible face to camera
					Vec3[] points = new Vec3[ 8 ];
					box.ToPoints( ref points );
					Plane plane = Plane.FromPoints( points[ 0 ], points[ 1 ], points[ 2 ] );

					if( plane.GetSide( defaultCamera.Position ) == Plane.Side.Negative )
					{
						//this face is looked at camera
						renderTexture.AutoUpdate = true;
					}
				}
			}

			if( camera != null )
			{
				// Views 0 and 1 copy a named map camera's position and orientation, looking 100
				// units along its local X. A Fov of 0 keeps the previous field of view.
				if( camerasComboBox.SelectedIndex == 0 ) //side
				{
					MapCamera mapCamera = (MapCamera)Entities.Instance.GetByName( "MapCamera_Side" );
					if( mapCamera.Fov != 0 )
						camera.Fov = mapCamera.Fov;
					camera.Position = mapCamera.Position;
					camera.FixedUp = mapCamera.Rotation * new Vec3( 0, 0, 1 );
					camera.LookAt( mapCamera.Position + mapCamera.Rotation * new Vec3( 100, 0, 0 ) );
				}
				else if( camerasComboBox.SelectedIndex == 1 ) //perspective
				{
					MapCamera mapCamera = (MapCamera)Entities.Instance.GetByName( "MapCamera_Perspective" );
					if( mapCamera.Fov != 0 )
						camera.Fov = mapCamera.Fov;
					camera.Position = mapCamera.Position;
					camera.FixedUp = mapCamera.Rotation * new Vec3( 0, 0, 1 );
					camera.LookAt( mapCamera.Position + mapCamera.Rotation * new Vec3( 100, 0, 0 ) );
				}
				else if( selectedItem is Character ) //units
				{
					Character unit = selectedItem as Character;

					camera.Fov = new Degree( 80 );
					camera.Position = unit.GetInterpolatedPosition() + unit.ThisType.FPSCameraOffset * unit.Rotation;
					camera.FixedUp = Vec3.ZAxis;
					camera.LookAt( unit.SeePosition );
				}
			}

			//update camera viewport
			if( viewport != null )
				viewport.MaterialScheme = RendererWorld.Instance.DefaultViewport.MaterialScheme;
		}

		public void Render( Camera camera )
		{
			// Render is raised for every camera that draws the owner, so the update runs only for
			// the main camera's pass.
			if( camera == RendererWorld.Instance.DefaultCamera )
				UpdateCamera();
		}

	}
}
