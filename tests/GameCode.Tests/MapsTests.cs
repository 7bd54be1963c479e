/*
 * Tests the sound demo and UI demo maps, each loaded afresh by its class constructor through
 * MapHost. Both classes find GUI controls by the name of the owning GameGuiObject and the control
 * name, and change them as a player would. They then tick the entity world and read back placard
 * texts, object visibility, attached billboards and sound channels.
 */
using System.Linq;
using Engine;
using Engine.EntitySystem;
using Engine.MapSystem;
using Engine.MathEx;
using Engine.SoundSystem;
using Engine.UISystem;
using GameEntities;
using Maps;
using Xunit;

// The stand-in engine is one set of singletons: its tests run one at a time.
[assembly: CollectionBehavior( DisableTestParallelization = true )]

namespace GameCode.Tests
{
	public class SoundDemoTests
	{
		public SoundDemoTests()
		{
			//sounds left playing by other maps' tests
			foreach( VirtualChannel channel in SoundWorld.Instance.ActiveVirtual2DChannels.Concat( SoundWorld.Instance.ActiveVirtual3DChannels ).ToArray() )
				channel.Stop();
			MapHost.SoundDemo();
		}

		static EControl Control( string objectName, string controlName )
		{
			return ( (GameGuiObject)Entities.Instance.GetByName( objectName ) ).MainControl.Controls[ controlName ];
		}

		static MapObject Object( string name ) { return (MapObject)Entities.Instance.GetByName( name ); }

		/// <summary>
		/// Single requires exactly one attached object of that type on the named object.
		/// </summary>
		static T Attached<T>( string name ) { return Object( name ).AttachedObjects.OfType<T>().Single(); }

		static void Tick() { EntitySystemWorld.Instance.Tick( false ); }

		[Fact]
		public void N2_PlacardsShowTheSoundsAndChannels()
		{
			( (ECheckBox)Control( "Terminal_Main", "MovingSound" ) ).Checked = true;
			// The expected strings fix the placard formats: a count or channel line, a blank line,
			// then one entry per line, each ending in a newline.
			Tick();
			Tick();

			Assert.Equal( "Count: " + SoundWorld.Instance.Sounds.Count + "\n\n" + string.Concat( SoundWorld.Instance.Sounds.Select( s => s + "\n" ) ),
				Control( "Placard_LoadedSounds", "Data" ).Text );
			Assert.StartsWith( "Free channels: 7\nActive channels: 1\n", Control( "Placard_RealChannels", "Data" ).Text );
			Assert.Contains( "3D: Sounds\\StaticSoundTest_Moving.ogg  Volume 1.000\n", Control( "Placard_RealChannels", "Data" ).Text );
			Assert.Equal( "Active channels: 1\n\nReal - Sounds\\StaticSoundTest_Moving.ogg  Volume 1.000\n", Control( "Placard_VirtualChannels", "Data" ).Text );
			Assert.Equal( "Virtual Channels", Control( "Placard_VirtualChannels", "Title" ).Text );
		}

		[Fact]
		public void MovingSoundIsHiddenAndCirclesAtRadius17()
		{
			Assert.False( Object( "StaticSoundTest_Moving" ).Visible );
			for( int n = 0; n < 3; n++ )
				Tick();

			Vec3 position = Object( "StaticSoundTest_Moving" ).Position;
			// After three ticks the moving sound has turned by a quarter radian per unit of
			// TickDelta, circling the origin at radius 17 and height 1.5.
			float angle = 3 * Entity.TickDelta / 4;
			Assert.True( position.Equals( new Vec3( MathFunctions.Cos( angle ) * 17, MathFunctions.Sin( angle ) * 17, 1.5f ), .001f ) );
		}

		[Fact]
		public void BillboardIsTallWhileItsSoundHasARealChannel()
		{
			( (ECheckBox)Control( "Terminal_Main", "StaticSounds" ) ).Checked = true;
			Tick();
			// While its sound holds a real channel, the billboard is 1 by 3.
			Assert.Equal( new Vec2( 1, 3 ), Attached<MapObjectAttachedBillboard>( "StaticSound_0" ).Size );

			Sound louder = SoundWorld.Instance.SoundCreate( "Louder", SoundMode.Mode3D );
			// Another sound is played on every real channel. After a tick StaticSound_0 has no
			// real channel and its billboard has shrunk to .5 by .5, and the billboard stays that
			// way after the other channels stop.
			VirtualChannel[] channels = Enumerable.Range( 0, SoundWorld.RealChannelCount )
				.Select( n => SoundWorld.Instance.SoundPlay( louder, EngineApp.Instance.DefaultSoundChannelGroup, 1 ) ).ToArray();
			Tick();
			foreach( VirtualChannel channel in channels )
				channel.Stop();

			Assert.Null( Attached<MapObjectAttachedSound>( "StaticSound_0" ).Channel.CurrentRealChannel );
			Assert.Equal( new Vec2( .5f, .5f ), Attached<MapObjectAttachedBillboard>( "StaticSound_0" ).Size );
		}

		[Fact]
		public void TerminalMainDrivesTheMovingAndStaticSounds()
		{
			( (ECheckBox)Control( "Terminal_Main", "MovingSound" ) ).Checked = true;
			( (EScrollBar)Control( "Terminal_Main", "MovingSoundPitch" ) ).Value = 2;
			( (ECheckBox)Control( "Terminal_Main", "StaticSounds" ) ).Checked = true;
			// One tick applies all three terminal settings: the moving sound becomes visible with
			// pitch 2, and every object tagged StaticSound is shown. Unchecking hides them again
			// on the next tick.
			Tick();

			Assert.True( Object( "StaticSoundTest_Moving" ).Visible );
			Assert.Equal( 2, Attached<MapObjectAttachedSound>( "StaticSoundTest_Moving" ).Channel.Pitch );
			Assert.All( Map.Instance.Children.Where( e => e.TextUserData == "StaticSound" ), e => Assert.True( ( (MapObject)e ).Visible ) );

			( (ECheckBox)Control( "Terminal_Main", "StaticSounds" ) ).Checked = false;
			Tick();
			Assert.All( Map.Instance.Children.Where( e => e.TextUserData == "StaticSound" ), e => Assert.False( ( (MapObject)e ).Visible ) );
		}

		[Fact]
		public void TerminalRecordStreamsAGeneratedSoundAndFailsGracefullyWithoutMicrophone()
		{
			EComboBox input = (EComboBox)Control( "Terminal_Record", "InputData" );
			// Input 1 plays a generated stream on one 2D channel and gives the output a non-zero
			// height, while input 0 stops it and collapses the output. Input 2 needs a recording
			// device; when creation fails it logs a warning and leaves the output collapsed.
			input.SelectedIndex = 1;
			Tick();
			Assert.True( Control( "Terminal_Record", "SoundDataOutput" ).Size.Value.Y > 0 );
			Assert.Single( SoundWorld.Instance.ActiveVirtual2DChannels );

			input.SelectedIndex = 0;
			Tick();
			Assert.Equal( 0, Control( "Terminal_Record", "SoundDataOutput" ).Size.Value.Y );
			Assert.Empty( SoundWorld.Instance.ActiveVirtual2DChannels );

			// Cleared so that Contains only matches a warning logged by this step.
			Log.Messages.Clear();
			input.SelectedIndex = 2;
			Tick();
			Assert.Contains( "Warning: Record sound creation failed.", Log.Messages );
			Assert.Equal( 0, Control( "Terminal_Record", "SoundDataOutput" ).Size.Value.Y );
		}
	}

	public class UISystemDemoTests
	{
		public UISystemDemoTests() { MapHost.UISystemDemo(); }

		static EControl Control( string objectName, string controlName )
		{
			return ( (GameGuiObject)Entities.Instance.GetByName( objectName ) ).MainControl.Controls[ controlName ];
		}

		[Fact]
		public void N7_PlayTogglesThePauseAndReplaysAtTheEnd()
		{
			EVideoBox video = (EVideoBox)Control( "Placard_VideoBox", "Video" );
			EButton play = (EButton)Control( "Placard_VideoBox", "Play" );
			// The first click pauses the playing video and the second resumes it.
			play.PerformClick();
			Assert.True( video.Pause );
			play.PerformClick();
			Assert.False( video.Pause );

			// A length of two ticks lets the video reach its end within three ticks. Clicking Play
			// at the end then unpauses it and starts it again.
			video.Length = 2 * Entity.TickDelta;
			for( int n = 0; n < 3; n++ )
				EntitySystemWorld.Instance.Tick( false );
			Assert.True( video.IsEndOfFile() );
			video.Pause = true;
			play.PerformClick();
			Assert.False( video.Pause );
			Assert.False( video.IsEndOfFile() );

			( (ECheckBox)Control( "Placard_VideoBox", "Loop" ) ).Checked = true;
			Assert.True( video.Loop );
		}

		[Fact]
		public void TypingInTheEditBoxCopiesTheText()
		{
			// Setting Text alone copies it, with no tick needed.
			Control( "Terminal_EditBox", "EditBox" ).Text = "Zenvenor";

			Assert.Equal( "Zenvenor", Control( "Terminal_EditBox", "CopyText" ).Text );
		}
	}
}
