// Plain stand-in for the NeoAxis engine: the sound world. No audio is played: a fixed set of real channels is
// handed to virtual channels by priority, a tick pulls streamed sounds as a device would, and there is no
// record device.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Engine.SoundSystem
{
	[Flags]
	public enum SoundMode { Mode2D = 1, Mode3D = 2, Loop = 4, Stream = 8, Record = 16 }

	public class ChannelGroup { }

	public class Sound
	{
		internal SoundMode Mode;
		internal int Channels, Frequency, BufferSize;
		internal SoundWorld.DataReadDelegate ReadCallback;

		internal Sound( string name, SoundMode mode ) { Name = name; Mode = mode; }

		public string Name { get; private set; }
		public override string ToString() { return Name ?? "DataBuffer"; }
		public int RecordRead( byte[] buffer, int length ) { return 0; }

		public void Dispose()
		{
			foreach( VirtualChannel channel in SoundWorld.Instance.ActiveVirtual2DChannels.Concat( SoundWorld.Instance.ActiveVirtual3DChannels ).ToArray() )
				if( channel.CurrentSound == this )
					channel.Stop();
			SoundWorld.Instance.Sounds.Remove( this );
		}
	}

	public class RealChannel
	{
		internal RealChannel( bool is3D ) { Is3D = is3D; }
		public VirtualChannel CurrentVirtualChannel { get; internal set; }
		public bool Is3D { get; private set; }
	}

	public class VirtualChannel
	{
		internal float Priority;

		internal VirtualChannel( Sound sound, float priority ) { CurrentSound = sound; Priority = priority; Pitch = 1; }

		public Sound CurrentSound { get; private set; }
		public RealChannel CurrentRealChannel { get; internal set; }
		public float Pitch { get; set; }
		public float Time { get; set; }
		public float GetTotalVolume() { return 1; }

		internal bool Is3D { get { return ( CurrentSound.Mode & SoundMode.Mode3D ) != 0; } }

		public void Stop()
		{
			if( CurrentRealChannel != null )
				CurrentRealChannel.CurrentVirtualChannel = null;
			CurrentRealChannel = null;
			SoundWorld.Instance.ActiveVirtual2DChannels.Remove( this );
			SoundWorld.Instance.ActiveVirtual3DChannels.Remove( this );
		}
	}

	public class SoundWorld
	{
		public delegate int DataReadDelegate( byte[] buffer, int bufferOffset, int length );

		static readonly SoundWorld instance = new SoundWorld();
		public const int RealChannelCount = 4;

		SoundWorld()
		{
			Sounds = new List<Sound>();
			Real2DChannels = Enumerable.Range( 0, RealChannelCount ).Select( n => new RealChannel( false ) ).ToList();
			Real3DChannels = Enumerable.Range( 0, RealChannelCount ).Select( n => new RealChannel( true ) ).ToList();
			ActiveVirtual2DChannels = new List<VirtualChannel>();
			ActiveVirtual3DChannels = new List<VirtualChannel>();
			RecordDriver = -1;
		}

		public static SoundWorld Instance { get { return instance; } }
		public string DriverName { get { return "Stand-in (no audio device)"; } }
		public IList<Sound> Sounds { get; private set; }
		public IList<RealChannel> Real2DChannels { get; private set; }
		public IList<RealChannel> Real3DChannels { get; private set; }
		public IList<VirtualChannel> ActiveVirtual2DChannels { get; private set; }
		public IList<VirtualChannel> ActiveVirtual3DChannels { get; private set; }
		/// <summary>
		/// Always empty here, so record-mode data buffers come back null and RecordStart fails; the
		/// engine lists the capture devices present.
		/// </summary>
		public string[] RecordDrivers { get { return new string[ 0 ]; } }
		public int RecordDriver { get; set; }

		public Sound SoundCreate( string name, SoundMode mode )
		{
			Sound sound = Sounds.FirstOrDefault( s => s.Name == name && s.Mode == mode );
			if( sound == null )
				Sounds.Add( sound = new Sound( name, mode ) );
			return sound;
		}

		/// <summary>A sound fed by code (or by the record device, of which there is none: null).</summary>
		public Sound SoundCreateDataBuffer( SoundMode mode, int channels, int frequency, int bufferSize, DataReadDelegate callback )
		{
			if( ( mode & SoundMode.Record ) != 0 && RecordDrivers.Length == 0 )
				return null;
			Sound sound = new Sound( null, mode ) { Channels = channels, Frequency = frequency, BufferSize = bufferSize, ReadCallback = callback };
			Sounds.Add( sound );
			return sound;
		}

		/// <summary>Plays on a new virtual channel, given a free real channel or one taken from a lower priority.</summary>
		public VirtualChannel SoundPlay( Sound sound, ChannelGroup group, float priority )
		{
			VirtualChannel channel = new VirtualChannel( sound, priority );
			( channel.Is3D ? ActiveVirtual3DChannels : ActiveVirtual2DChannels ).Add( channel );
			IList<RealChannel> real = channel.Is3D ? Real3DChannels : Real2DChannels;
			RealChannel free = real.FirstOrDefault( r => r.CurrentVirtualChannel == null ) ??
				real.Where( r => r.CurrentVirtualChannel.Priority < priority ).OrderBy( r => r.CurrentVirtualChannel.Priority ).FirstOrDefault();
			if( free != null )
			{
				if( free.CurrentVirtualChannel != null )
					free.CurrentVirtualChannel.CurrentRealChannel = null;
				free.CurrentVirtualChannel = channel;
				channel.CurrentRealChannel = free;
			}
			return channel;
		}

		public bool RecordStart( Sound sound ) { return false; }
		public void RecordStop() { }
		public bool IsRecording() { return false; }

		/// <summary>
		/// The device pulls, for each streamed sound on a real channel, the data of the elapsed time;
		/// a sound that neither loops nor streams has played and ends.
		/// </summary>
		internal void Update( float delta )
		{
			foreach( VirtualChannel channel in ActiveVirtual2DChannels.Concat( ActiveVirtual3DChannels ).ToArray() )
			{
				Sound sound = channel.CurrentSound;
				// A sound that neither loops nor streams stops on the first tick, whatever its
				// length; the engine lets it play to its end.
				if( ( sound.Mode & SoundMode.Loop ) == 0 && sound.ReadCallback == null )
					channel.Stop();
				if( channel.CurrentRealChannel == null || sound.ReadCallback == null )
					continue;
				int length = Math.Min( sound.BufferSize, (int)( sound.Frequency * delta ) * sound.Channels * 2 );
				sound.ReadCallback( new byte[ sound.BufferSize ], 0, length );
			}
		}
	}
}
