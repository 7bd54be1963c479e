/*
 * Runs the in-world play screen. Each tick runs the base window's tick and then advances the
 * entity world. The camera is fixed relative to the default spawn point. Key presses go to the
 * game controls manager first and reach the base window only if it does not handle them.
 */
using Engine;
using GameEntities;
using Game;
using Engine.EntitySystem;
using Engine.MapSystem;
using GameCommon;
using Engine.UISystem;
using Engine.MathEx;

namespace Zenvenor.MMORPGClient
{
	class MMORPGPlayGameWindow : MMORPGGameWindow
	{
		#region GameWindow Members

		protected override void OnTick( float delta )
		{
			base.OnTick( delta );

			// Runs after the base tick, so the base window's work for this frame is done before
			// the entity world moves on.
			EntitySystemWorld.Instance.Tick( false );

		}

		protected override void OnRender()
		{
			base.OnRender();
		}

		protected override void OnGetCameraTransform( out Vec3 position, out Vec3 forward, out Vec3 up, ref Degree cameraFov )
		{
			SpawnPoint defaultSpawnPoint = SpawnPoint.GetDefaultSpawnPoint();

			position = defaultSpawnPoint.Position + new Vec3( 0, 0, 10 );
			Vec3 lookToPosition = defaultSpawnPoint.Position + new Vec3( 1, 0, 0 ) * 5; 
			// Example: with the spawn point at the origin, the camera sits at (0,0,10) and looks
			// at (5,0,0), so forward is (5,0,-10) normalized to about (0.447,0,-0.894).
			forward = ( lookToPosition - position ).GetNormalize();
			up = Vec3.Cross( forward, Vec3.YAxis );

			cameraFov = new Degree( 80 );
		}

		protected override bool OnKeyDown( KeyEvent e )
		{
			if ( GameControlsManager.Instance.DoKeyDown( e ) )
				return true;

			return base.OnKeyDown( e );
		}

		protected override bool OnKeyUp( KeyEvent e )
		{
			if ( GameControlsManager.Instance.DoKeyUp( e ) )
				return true;

			return base.OnKeyUp( e );
		}

		#endregion

	}
}
