/*
 * Runs the recording terminal. A combo box chooses no input, a tone generated in code, or
 * microphone recording. The chosen source is streamed through a looping data-buffer sound whose
 * read callback fills 16-bit samples on demand. RecreateSounds tears down the output sound and any
 * recording before creating the new source, so at most one of each exists at a time. The read
 * callbacks store the peak level they wrote in lastSoundOutputVolume, and Tick scales the
 * "SoundDataOutput" bar's height by it. Destroying releases both sounds.
 */
using System;
using Engine;
using Engine.EntitySystem;
using Engine.UISystem;
using Engine.MapSystem;
using Engine.MathEx;
using Engine.SoundSystem;
using GameEntities;

namespace Maps_SoundDemo_LogicSystem_LogicSystemScripts
{
	public class Terminal_Record : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		GameGuiObject __ownerEntity;

		EComboBox inputDataComboBox;

		float originalSoundDataOutputHeight;

		const int recordBufferLength = 65536;
		/// <summary>
		/// Also sizes playbackTempBuffer, the staging buffer that RecordReadData copies recorded
		/// data into.
		/// </summary>
		const int playbackBufferLength = 16384;

		/// <summary>
		/// Phase accumulators for the generated tone, kept between callbacks so the wave continues
		/// across buffer boundaries.
		/// </summary>
		float sinTime;
		float volumeTime;

		Sound recordSound;
		int currentRecordPosition;

		float volumeMultiplier = 1;

		/// <summary>
		/// Peak positive level written by the latest read callback; Tick uses it for the bar
		/// height, and DestroyOutputSound resets it to 0.
		/// </summary>
		float lastSoundOutputVolume;

		Sound outputSound;
		VirtualChannel outputChannel;

		public Terminal_Record( GameGuiObject ownerEntity )
			: base( ownerEntity )
		{
			__ownerEntity = ownerEntity;
			ownerEntity.PostCreated += delegate( Engine.EntitySystem.Entity __entity, bool loaded )
			{
				if( LogicSystemManager.Instance != null )
					PostCreated( loaded );
			};
			ownerEntity.Tick += delegate( Engine.EntitySystem.Entity __entity )
			{
				if( LogicSystemManager.Instance != null )
					Tick();
			};
			ownerEntity.Destroying += delegate( Engine.EntitySystem.Entity __entity )
			{
				if( LogicSystemManager.Instance != null )
					Destroying();
			};
		}

		public GameGuiObject Owner { get { return __ownerEntity; } }

		///////////////////////////////////////
		//Record

		void RecreateSounds()
		{
			DestroyOutputSound();
			RecordStop();

			// Index 0 ("None") creates nothing, so only the teardown above takes effect.
			if( inputDataComboBox.SelectedIndex == 1 )
			{
				//auto generate
				CreateOutputSound( AutoGenerateReadData );
			}

			if( inputDataComboBox.SelectedIndex == 2 )
			{
				//record
				RecordStart();
				// Recording is started before the output sound, because RecordReadData reads from
				// recordSound and returns 0 while nothing is recording.
				CreateOutputSound( RecordReadData );
			}
		}

		void RecordStart()
		{
			//create record sound
			recordSound = SoundWorld.Instance.SoundCreateDataBuffer( SoundMode.Record,
				1, 44100, recordBufferLength, null );
			// On failure RecordStart is skipped and recordSound stays null.
			if( recordSound == null )
			{
				Log.Warning( "Record sound creation failed." );
				return;
			}

			bool result = SoundWorld.Instance.RecordStart( recordSound );
			if( !result )
				Log.Warning( "Recording start failed." );
		}

		void RecordStop()
		{
			// Called even when no recording was started, for example from RecreateSounds or
			// Destroying.
			SoundWorld.Instance.RecordStop();

			if( recordSound != null )
			{
				recordSound.Dispose();
				recordSound = null;
			}
		}

		void CreateOutputSound( SoundWorld.DataReadDelegate readCallback )
		{
			//create sound
			outputSound = SoundWorld.Instance.SoundCreateDataBuffer( SoundMode.Loop | SoundMode.Stream,
				1, 44100, playbackBufferLength, readCallback );
			// If creation fails, outputChannel stays null and nothing plays.
			if( outputSound != null )
			{
				//play sound
				outputChannel = SoundWorld.Instance.SoundPlay( outputSound,
					EngineApp.Instance.DefaultSoundChannelGroup, 1 );
			}
		}

		void DestroyOutputSound()
		{
			if( outputChannel != null )
			{
				outputChannel.Stop();
				outputChannel = null;
			}
			if( outputSound != null )
			{
				outputSound.Dispose();
				outputSound = null;
			}
			// Resets the meter so the bar collapses once output stops.
			lastSoundOutputVolume = 0;
		}

		unsafe int AutoGenerateReadData( byte[] buffer, int bufferOffset, int length )
		{
			lastSoundOutputVolume = 0;

			//write data
			fixed( byte* pBuf = buffer )
			{
				short* pBufShort = (short*)( pBuf + bufferOffset );

				// length is in bytes and each sample is a 16-bit short, so 1024 bytes produce 512
				// samples.
				int count = length / 2;
				for( int n = 0; n < count; n++ )
				{
					//generate sound
					sinTime += .1f;
					volumeTime += .0005f;

					// Multiplies a fast sine (step 0.1 per sample, one cycle per about 62.8
					// samples) by a slow envelope (step 0.0005, one cycle per about 12566
					// samples). Each factor is mapped to 0..1, so the written samples lie between
					// 0 and 32767.
					float level = ( MathFunctions.Sin( sinTime ) * .5f + .5f ) * ( MathFunctions.Sin( volumeTime ) * .5f + .5f );

					//update volume
					if( level > lastSoundOutputVolume )
						lastSoundOutputVolume = level;

					//write
					*pBufShort = (short)( level * 32767 );
					pBufShort++;
				}
			}

			// The generator always fills and reports the full requested length.
			return length;
		}

		unsafe int RecordReadData( byte[] buffer, int bufferOffset, int length )
		{
			lastSoundOutputVolume = 0;

			bool isRecording = SoundWorld.Instance.IsRecording();
			// Without an active recording, nothing is written to buffer and 0 bytes are reported.
			if( !isRecording )
				return 0;

			//read data
			int readLength = recordSound.RecordRead( playbackTempBuffer, length );
			// Never copies more than the callback asked for, even if RecordRead returns more.
			int readLength2 = Math.Min( length, readLength );

			//write data
			fixed( byte* pBuf = buffer, pTemp = playbackTempBuffer )
			{
				short* pBufShort = (short*)( pBuf + bufferOffset );

				int count = readLength2 / 2;
				for( int n = 0; n < count; n++ )
				{
					short value16 = ( (short*)pTemp )[ n ];
					// Converts the sample to -1..1, applies the multiplier and clamps. For
					// example, 20000 with multiplier 2 gives about 1.22, which is clamped to 1 and
					// written as 32767.
					float value = value16 / 32767.0f;
					value *= volumeMultiplier;

					MathFunctions.Clamp( ref value, -1, 1 );

					// Only positive values raise the peak, so negative swings do not move the
					// meter.
					if( value > lastSoundOutputVolume )
						lastSoundOutputVolume = value;

					*pBufShort = (short)( value * 32767 );
					pBufShort++;
				}
			}

			return readLength2;
		}

		byte[] playbackTempBuffer = new byte[ playbackBufferLength ];


		public void PostCreated( bool loaded )
		{
			//sound drivers
			{
				EComboBox soundDrivers = (EComboBox)Owner.MainControl.Controls[ "RecordDriver" ];
				foreach( string driverName in SoundWorld.Instance.RecordDrivers )
					soundDrivers.Items.Add( driverName );
				// The current driver is shown as selected only when one is set and the driver list
				// is not empty.
				if( SoundWorld.Instance.RecordDriver != -1 &&
					SoundWorld.Instance.RecordDrivers.Length != 0 )
				{
					soundDrivers.SelectedIndex = SoundWorld.Instance.RecordDriver;
				}
				soundDrivers.SelectedIndexChange +=
					delegate( EComboBox sender )
					{
						// Output and recording are torn down before the driver changes.
						// RecreateSounds then rebuilds the source for the current input choice on
						// the new driver.
						DestroyOutputSound();
						RecordStop();
						SoundWorld.Instance.RecordDriver = sender.SelectedIndex;
						RecreateSounds();
					};
			}

			//inputDataComboBox
			inputDataComboBox = (EComboBox)Owner.MainControl.Controls[ "InputData" ];
			inputDataComboBox.Items.Add( "None" );
			inputDataComboBox.Items.Add( "Auto Generate From Code" );
			inputDataComboBox.Items.Add( "Microphone Record" );
			// Set before the handler below is subscribed, so this initial selection does not call
			// RecreateSounds.
			inputDataComboBox.SelectedIndex = 0;
			inputDataComboBox.SelectedIndexChange += delegate( EComboBox sender )
			{
				RecreateSounds();
			};

			//volume multiplier
			{
				EScrollBar volumeMultiplierControl = (EScrollBar)Owner.MainControl.Controls[ "VolumeMultiplier" ];
				volumeMultiplierControl.ValueChange += delegate( EScrollBar sender )
				{
					volumeMultiplier = sender.Value;
					Owner.MainControl.Controls[ "VolumeMultiplierValue" ].Text = volumeMultiplier.ToString( "F1" );
				};
			}

			// Stores the full bar height so that Tick can scale it; a peak of 0.5 gives half of
			// this height.
			originalSoundDataOutputHeight = Owner.MainControl.Controls[ "SoundDataOutput" ].Size.Value.Y;
		}

		public void Tick()
		{
			//update output volume bar
			EControl control = Owner.MainControl.Controls[ "SoundDataOutput" ];
			control.Size = new EControl.ScaleValue( EControl.ScaleType.Parent, new Vec2( control.Size.Value.X,
				originalSoundDataOutputHeight * lastSoundOutputVolume ) );
		}

		public void Destroying()
		{
			// Same teardown order as RecreateSounds: output sound first, then recording.
			DestroyOutputSound();
			RecordStop();
		}
	}
}
