// STAND-IN: not Managed DirectX. Managed DirectX's DirectSound is a Windows sound device layer
// that does not run here, so this small library, named as the real assembly, holds only the
// members that Sound.cs calls. It plays no audio: a buffer reads the sound it is given, and Play
// writes one line to the console with the byte count and the volume it would play at.
namespace Microsoft.DirectX {
}

namespace Microsoft.DirectX.DirectSound {
	using System;
	using System.IO;
	using System.Windows.Forms;

	/// <summary>
	/// How the program shares the sound device with other programs.
	/// </summary>
	public enum CooperativeLevel {
		Normal,
		Priority,
		WritePrimary
	}

	/// <summary>
	/// How a buffer is played.
	/// </summary>
	public enum BufferPlayFlags {
		Default,
		Looping
	}

	/// <summary>
	/// The sound device.
	/// </summary>
	public class Device : IDisposable {
		public void SetCooperativeLevel(Control owner, CooperativeLevel level) {
		}

		public void Dispose() {
		}
	}

	/// <summary>
	/// The controls that a buffer offers.
	/// </summary>
	public class BufferDescription : IDisposable {
		public bool ControlFrequency;
		public bool ControlPan;
		public bool ControlVolume;

		public void Dispose() {
		}
	}

	/// <summary>
	/// A sound read into memory, ready to play.
	/// </summary>
	public class SecondaryBuffer : IDisposable {
		private byte[] data;
		private int volume = 0;

		public SecondaryBuffer(Stream source, BufferDescription description, Device parent) {
			if (source == null)
				throw new ArgumentNullException("source");
			MemoryStream memory = new MemoryStream();
			byte[] block = new byte[4096];
			int read;
			while ((read = source.Read(block, 0, block.Length)) > 0)
				memory.Write(block, 0, read);
			this.data = memory.ToArray();
		}

		/// <summary>
		/// Attenuation in hundredths of a decibel, from -10000 (silent) to 0 (full).
		/// </summary>
		public int Volume {
			get { return this.volume; }
			set { this.volume = value; }
		}

		public void Play(int priority, BufferPlayFlags flags) {
			Console.WriteLine("DirectSound stand-in: playing " + this.data.Length + " bytes at volume " + this.volume);
		}

		public void Dispose() {
		}
	}
}
