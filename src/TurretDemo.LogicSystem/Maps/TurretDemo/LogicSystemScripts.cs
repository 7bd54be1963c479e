/*
 * Runs a wave-based turret game on one map. GameMap_Class hooks the map's create, tick, render and
 * destroy events, and Placard_Game starts a round when its placard is damaged while no round runs.
 * gameTime doubles as the round flag: zero means idle, GameStart makes it positive, Tick advances
 * it and GameStop resets it. During a round, Tick plays a countdown and, after ten seconds, spawns
 * enemies through CreateEnemy using types from GetCreateEnemyTypeName. Each enemy's destruction
 * counts down remainingCount and finishes the level at zero, while the player's death stops the
 * round without advancing the level.
 */
#region Using Directives

using System;
using System.Collections.Generic;

using Engine;
using Engine.EntitySystem;
using Engine.EntitySystem.LogicSystem;
using Engine.MathEx;
using Engine.Utils;
using Engine.Renderer;
using Engine.MapSystem;
using Engine.UISystem;
using Engine.PhysicsSystem;
using GameEntities;
using GameCommon;

#endregion
namespace Maps_TurretDemo_LogicSystem_LogicSystemScripts
{
	public class GameMap_Class : LogicEntityObject
	{
		GameMap __ownerEntity;
		[Entity.FieldSerializeAttribute]
		public float remainingTimeForCreateEnemy;
		public Font screenFont;
		[Entity.FieldSerializeAttribute]
		public float gameTime;
		[Entity.FieldSerializeAttribute]
		public int level;
		[Entity.FieldSerializeAttribute]
		public int remainingCount;
		[Entity.FieldSerializeAttribute]
		public int remainingCreateCount;
		/// <summary>
		/// Copied from the existing turret in PostCreated so Tick can rebuild it in the same place;
		/// not serialized.
		/// </summary>
		public Vec3 turretCreatePosition;
		public Quat turretCreateRotation;
		[Entity.FieldSerializeAttribute]
		public float createInterval;


		/// <summary>
		/// Helper points with non-empty TextUserData; those tagged "Helicopter" are kept for
		/// helicopter spawns only.
		/// </summary>
		List<MapObject> enemyPoints = new List<MapObject>();


		public GameMap_Class( GameMap ownerEntity )
			: base( ownerEntity )
		{
			__ownerEntity = ownerEntity;

			// Every forwarded event is ignored while no LogicSystemManager instance exists.
			ownerEntity.PostCreated += delegate( Entity __entity, bool loaded )
			{
            	if( LogicSystemManager.Instance != null )
                	PostCreated( loaded );
            }; 
			ownerEntity.Tick += delegate( Entity __entity )
			{
            	if( LogicSystemManager.Instance != null )
                	Tick();
            }; 
			ownerEntity.Render += delegate( Map __entity, Camera camera )
			{
            	if( LogicSystemManager.Instance != null )
                	Render( camera );
            }; 
			ownerEntity.Destroying += delegate( Entity __entity )
			{
            	if( LogicSystemManager.Instance != null )
                	Destroying();
            }; 
		}
public GameMap Owner { get { return __ownerEntity; } }


		public void PostCreated( bool loaded ) 
		{
			foreach( Entity e in Map.Instance.Children )
			{
				MapObject mo = e as MapObject;
				if( !string.IsNullOrEmpty( e.TextUserData ) && mo != null && mo.Type.Name == "HelperPoint" )
					enemyPoints.Add( mo );
			}
			screenFont = FontManager.Instance.LoadFont( "Default", .05f );

			// A new map starts at level 0; a loaded map keeps its serialized level.
			if( level == 0 )
				level = 1;


			Unit unit;
			{
				Turret turret = (Turret)Entities.Instance.GetByName( "Turret_Game" );
				if( turret != null )
				{
					turretCreatePosition = turret.Position;
					turretCreateRotation = turret.Rotation;
				}
				// Victory objects stay hidden until GameStop completes level 7.
				UpdateVictoryObjects( false );

				// Reattaches handlers to enemies already on the map, as after loading a saved
				// round, skipping the player character and entities pending deletion.
				foreach( Entity e in Map.Instance.Children )
				{
					if( e.IsSetDeleted )
						continue;
					unit = e as Unit;
					if( unit != null )
					{
						if( unit is PlayerCharacter )
							continue;
						if( unit.Intellect is AI || unit is Aircraft )
						{
							unit.ViewRadius = 300.0f;
							unit.Destroying += EnemyUnitDestroying;
							unit.Tick += EnemyUnitTick;
						}
					}
				}

				// A round loaded in progress must still end when the player dies.
				if( gameTime != 0 )
				{
					MainPlayerUnitSubscribeToDestroying();
				}

				if( gameTime >= 8.0f )
					GameMusic.MusicPlay( "Sounds/Music/Action.ogg", true );
			}
		}

		public void Tick() 
		{
			if( gameTime != 0 )
			{
				gameTime += Entity.TickDelta;

				// Each sound fires only on the tick where gameTime first crosses its mark, because
				// the window is 1.5 ticks wide and gameTime grows one TickDelta per tick; with
				// TickDelta 0.03 the first window is 2.0 to 2.045.
				if( gameTime >= 2.0f && gameTime < 2.0 + Entity.TickDelta * 1.5 )
					ScreenControlManager.Instance.PlaySound( "Sounds/Feedback/Three.ogg" );
				if( gameTime >= 4.0f && gameTime < 4.0 + Entity.TickDelta * 1.5 )
					ScreenControlManager.Instance.PlaySound( "Sounds/Feedback/Two.ogg" );
				if( gameTime >= 6.0f && gameTime < 6.0 + Entity.TickDelta * 1.5 )
					ScreenControlManager.Instance.PlaySound( "Sounds/Feedback/One.ogg" );
				if( gameTime >= 8.0f && gameTime < 8.0 + Entity.TickDelta * 1.5 )
					ScreenControlManager.Instance.PlaySound( "Sounds/Feedback/Fight.ogg" );

				if( gameTime >= 8.0f )
					GameMusic.MusicPlay( "Sounds/Music/Action.ogg", true );


				// Spawning begins at 10 s, when the FIGHT text ends. A failed spawn still resets
				// the timer, so the retry waits a full interval.
				if( gameTime > 10.0f && remainingCreateCount != 0 )
				{
					remainingTimeForCreateEnemy -= Entity.TickDelta;
					if( remainingTimeForCreateEnemy <= 0 )
					{
						remainingTimeForCreateEnemy = createInterval;
						if( CreateEnemy() )
							remainingCreateCount--;
					}
				}
			}

			//UI
			string mainText = "";
			string downText = "";
			// While idle the placard shows the level or Victory, during the countdown "Prepare",
			// and after 8 s the number of enemies left.
			if( gameTime < 8.0f )
			{
				if( gameTime == 0.0f )
				{
					if( level <= 7 )
					{
						mainText = string.Format( "Level {0}", level );
						downText = "Fire here to start";
					}
					else
					{
						mainText = "Victory";
						downText = "Congratulations :)";
					}
				}
				else
				{
					mainText = "Prepare";
					downText = "for battle";
				}
			}
			else
			{
				mainText = remainingCount.ToString();
				downText = string.Format( "Level {0}", level );
			}
			GameGuiObject placard = (GameGuiObject)Entities.Instance.GetByName( "Placard_Game" );
			placard.MainControl.Controls[ "MainText" ].Text = mainText;
			placard.MainControl.Controls[ "DownText" ].Text = downText;


			// The turret is rebuilt only between rounds, at the stored position and rotation.
			if( Entities.Instance.GetByName( "Turret_Game" ) == null && gameTime == 0 )
			{
				Turret turret = (Turret)Entities.Instance.Create( "Turret", Map.Instance );
				turret.Name = "Turret_Game";
				turret.Position = turretCreatePosition;
				turret.Rotation = turretCreateRotation;
				turret.PostCreate();
			}
		}

		/// <summary>
		/// Returns false without spawning when no suitable point is found or the point is blocked;
		/// Tick then leaves remainingCreateCount unchanged, so the enemy is tried again later.
		/// </summary>
		public bool CreateEnemy()
		{
			string typeName = GetCreateEnemyTypeName();

			MapObject point = null;
			if( typeName == "Helicopter" )
			{
				foreach( MapObject p in enemyPoints )
				{
					if( p.TextUserData == "Helicopter" )
					{
						point = p;
						break;
					}
				}
			}
			else
			{
				// Picks random non-helicopter points and gives up after about 1000 tries, as when
				// every point is a helicopter point.
				int attempts = 1;
				while( point == null )
				{
					point = enemyPoints[ World.Instance.Random.Next( enemyPoints.Count ) ];
					if( point.TextUserData == "Helicopter" )
						point = null;

					attempts++;
					if( attempts > 1000 )
						break;
				}
			}

			if( point == null )
				return false;


			// The spawn is refused if the physics cast over the point's bounds, grown by 2 on each
			// axis, finds any body.
			Bounds bounds = new Bounds( point.Position );
			bounds.Expand( new Vec3( 2, 2, 2 ) );
			Body[] bodies = PhysicsWorld.Instance.VolumeCast( bounds, 5 );
			if( bodies.Length != 0 )
				return false;


			MapObject enemy = (MapObject)Entities.Instance.Create( typeName, Map.Instance );
			// Spawns 1 unit above the point; robots and helicopters go 1 unit higher.
			enemy.Position = point.Position + new Vec3( 0, 0, 1 );
			if( typeName == "Robot" || typeName == "Helicopter" )
				enemy.Position += new Vec3( 0, 0, 1 );

			enemy.PostCreate();

			if( enemy is Unit )
				( (Unit)enemy ).ViewRadius = 300.0f;

			enemy.Destroying += EnemyUnitDestroying;
			enemy.Tick += EnemyUnitTick;

			return true;
		}

		public void Render( Camera camera )
		{
			if( EntitySystemWorld.Instance.Simulation )
			{
				//countdown
				string text = "";
				float backAlpha = 0;
				if( gameTime >= 2.0f && gameTime < 4.0f )
					text = ">     3     <";
				else if( gameTime >= 4.0f && gameTime < 6.0f )
					text = ">   2   <";
				else if( gameTime >= 6.0f && gameTime < 8.0f )
				{
					text = "> 1 <";
					// The black overlay fades in during "1": at 7 s alpha is 0.5, reaching nearly
					// 1 at 8 s.
					backAlpha = ( gameTime - 6.0f ) / 2.0f;
				}
				else if( gameTime >= 8.0f && gameTime < 10.0f )
					text = "FIGHT";
				if( backAlpha != 0 )
					EngineApp.Instance.ScreenGuiRenderer.AddQuad( new Rect( 0, 0, 1, 1 ), new ColorValue( 0, 0, 0, backAlpha ) );
				if( text != "" )
				{
					EngineApp.Instance.ScreenGuiRenderer.AddText( screenFont, text, new Vec2( .5f, .4f ), HorizontalAlign.Center, VerticalAlign.Center, new ColorValue( 1, 0, 0 ) );
				}
			}
		}

		public void GameStart()
		{
			if( level > 7 )
				level = 1;//zacycliv

			// Level 1 needs 23 kills, level 7 needs 41.
			remainingCount = 20 + level * 3;
			createInterval = 20.0f / ( level + 15 );
			gameTime = 0.001f;
			remainingCreateCount = remainingCount;

			ScreenControlManager.Instance.PlaySound( "Sounds/Feedback/Accept.ogg" );

			MainPlayerUnitSubscribeToDestroying();

			Turret turret = Entities.Instance.GetByName( "Turret_Game" ) as Turret;
			if( turret != null )
				turret.Life = turret.Type.LifeMax;

			UpdateVictoryObjects( false );
		}

		public void GameStop( bool complete )
		{
			// Returning early while idle lets both player death and map destruction call this
			// without effect.
			if( gameTime == 0 )
				return;

			gameTime = 0;

			if( complete )
			{
				ScreenControlManager.Instance.PlaySound( "Sounds/Feedback/Complete.ogg" );
				level++;
			}

			//remove enemies
			bool restart = true;
			// The scan is left and restarted after every Die, so the collection is never
			// enumerated past a kill. gameTime is already zero, so these deaths do not change
			// remainingCount.
			while( restart )
			{
				restart = false;
				foreach( Entity e in Map.Instance.Children )
				{
					if( e.IsSetDeleted )
						continue;

					Unit unit = e as Unit;
					if( unit != null )
					{
						if( unit.Intellect is AI || unit is Aircraft )
						{
							unit.Die();
							restart = true;
							break;
						}
					}
				}
			}

			GameMusic.MusicPlay( "Sounds/Music/Game.ogg", true );

			// level has just become 8 here, after level 7 was completed.
			if( complete && level > 7 )
				UpdateVictoryObjects( true );
		}

		public void Destroying()
		{
			GameStop( false );
		}

		public void UpdateVictoryObjects( bool visible )
		{
			foreach( Entity e in Map.Instance.Children )
			{
				if( e.TextUserData != "Victory" )
					continue;

				MapObject mo = e as MapObject;
				if( mo != null )
					mo.Visible = visible;
			}
		}

		/// <summary>
		/// Chooses by cumulative ranges: Bug, then Zombie, then Robot, with the remainder giving
		/// Bird. At level 3 a roll below 0.4 gives Bug, below 0.6 Zombie, otherwise Bird; at level
		/// 6 below 0.5 gives Robot, otherwise Bird. Some levels force Helicopter at fixed
		/// remainingCreateCount values.
		/// </summary>
		public string GetCreateEnemyTypeName()
		{
			float chanceBug, chanceZombie, chanceRobot;
			chanceBug = chanceZombie = chanceRobot = 0;

			switch( level )
			{
			case 1:
				chanceZombie = 1;
				break;

			case 2:
				chanceBug = .5f;
				chanceZombie = .5f;
				break;

			case 3:
				chanceZombie = .2f;
				chanceBug = .4f;
				break;

			case 4:
				chanceBug = .5f;
				chanceRobot = .3f;
				break;

			case 5:
				chanceBug = .8f;
				chanceRobot = .2f;
				if( remainingCreateCount == 10 )
					return "Helicopter";
				break;

			case 6:
				chanceRobot = .5f;
				if( remainingCreateCount == 20 || remainingCreateCount == 10 )
					return "Helicopter";
				break;

			case 7:
				chanceBug = .5f;
				chanceRobot = .3f;
				if( remainingCreateCount == 30 || remainingCreateCount == 1 )
					return "Helicopter";
				break;

			default:
				chanceZombie = 1;
				break;
			}

			float rand = World.Instance.Random.NextFloat();

			if( rand >= 0 && rand < chanceBug )
				return "Bug";
			else if( rand >= chanceBug && rand < chanceBug + chanceZombie )
				return "Zombie";
			else if( rand >= chanceBug + chanceZombie && rand < chanceBug + chanceZombie + chanceRobot )
				return "Robot";
			return "Bird";
		}

		/// <summary>
		/// Counts each Destroying of a subscribed enemy while a round runs, whatever caused it.
		/// </summary>
		public void EnemyUnitDestroying( Entity entity )
		{
			if( gameTime != 0 )
			{
				remainingCount--;
				if( remainingCount == 0 )
					GameStop( true );
			}
		}

		/// <summary>
		/// Aircraft face the player and fly at height 10, dropping to the player's height within 20
		/// units. An enemy within range (3, or 5 for a helicopter) destroys itself and a spawned
		/// MonsterSuicideObject, but only when the player is a Turret or the enemy is an aircraft.
		/// </summary>
		public void EnemyUnitTick( Entity entity )
		{
			//trying to kill player

			Dynamic enemy = (Dynamic)entity;
			Unit player = null;
			if( PlayerIntellect.Instance != null )
				player = PlayerIntellect.Instance.ControlledObject;

			if( player != null )
			{
				float distanceToPlayer = ( enemy.Position - player.Position ).Length();
				Vec3 dir = player.Position - enemy.Position;
				float destAngleZ = MathFunctions.ATan( dir.Y, dir.X );

				Aircraft aircraft = entity as Aircraft;
				if( aircraft != null )
				{
					// Yaw comes from atan2 of the direction to the player, converted to degrees
					// and negated, and is set straight on the first physics body.
					enemy.PhysicsModel.Bodies[ 0 ].Rotation = new Angles( 0, 0, -MathFunctions.RadToDeg( destAngleZ ) ).ToQuat();
					aircraft.FlyHeight = 10.0f;
					if( distanceToPlayer < 20 )
						aircraft.FlyHeight = player.Position.Z;
				}

				bool isCollideWithPlayer = false;
				float enemyAttackRange = 3;
				if( player is Turret )
					isCollideWithPlayer = true;
				if( aircraft != null )
				{
					isCollideWithPlayer = true;
					if( enemy.Type.Name == "Helicopter" )
						enemyAttackRange = 5;
				}

				if( isCollideWithPlayer && distanceToPlayer < enemyAttackRange )
				{
					enemy.Die();

					Dynamic suicideObject = (Dynamic)Entities.Instance.Create( "MonsterSuicideObject", Map.Instance );
					suicideObject.Position = enemy.Position;
					suicideObject.PostCreate();

					suicideObject.Die();
					return;
				}
			}

			//remove if far
			Bounds bounds = Map.Instance.InitialCollisionBounds;
			bounds.Expand( new Vec3( 50.0f, 50.0f, 300.0f ) );
			if( !bounds.IsContainsPoint( ( (MapObject)entity ).Position ) )
				entity.SetDeleted();
		}

		public void MainPlayerUnitSubscribeToDestroying()
		{
			PlayerCharacter player = null;
			foreach( Entity e in Map.Instance.Children )
			{
				player = e as PlayerCharacter;
				if( player != null )
					break;
			}
			if( player != null )
			{
				// Unsubscribing first means repeated calls from PostCreated and GameStart leave
				// just one handler.
				player.Destroying -= MainPlayerUnitDestroying;
				player.Destroying += MainPlayerUnitDestroying;
			}
		}

		public void MainPlayerUnitDestroying( Entity entity )
		{
			GameStop( false );
		}
	}
}

namespace Maps_TurretDemo_LogicSystem_LogicSystemScripts
{
	/// <summary>
	/// Starts a round when the placard is damaged, as the "Fire here to start" text asks, but only
	/// while gameTime is zero.
	/// </summary>
	public class Placard_Game : LogicEntityObject
	{
		GameGuiObject __ownerEntity;
		public Placard_Game( GameGuiObject ownerEntity )
			: base( ownerEntity )
		{
			__ownerEntity = ownerEntity;
			
			ownerEntity.Damage += delegate( Dynamic __entity, MapObject prejudicial, Vec3 pos, float damage )
			{
				if( LogicSystemManager.Instance != null )
					Damage( prejudicial, pos, damage );
			};

		}
public GameGuiObject Owner { get { return __ownerEntity; } }


		public void Damage( MapObject prejudicial, Vec3 pos, float damage )
		{
			// Relies on the map's logic object being a GameMap_Class.
			GameMap_Class game = (GameMap_Class)GameMap.Instance.LogicObject;
			if( game.gameTime == 0 )
				game.GameStart();
		}
	}
}
