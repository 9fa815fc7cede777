/*
 * Plays WAV resources embedded in the assembly through one DirectSound device tied to an owner
 * control; each new sound replaces the single secondary buffer, so it cuts off whatever was still
 * playing.
 */
namespace Take6.Client {
using System;
using System.Windows.Forms;
using System.Xml.Serialization;
using Microsoft.DirectX;
using Microsoft.DirectX.DirectSound;

public class Sound: IDisposable {
	private Settings settings;
	private Device device = null;
	private SecondaryBuffer secondaryBuffer = null;
	private BufferDescription bufferDescription = null;

	// Constructors
	public Sound(Settings settings, Control owner) {
		this.settings = settings;
		device = new Device();
		device.SetCooperativeLevel(owner, CooperativeLevel.Priority);
		bufferDescription = new BufferDescription();
		// Volume control is enabled so that MakeSound can set Volume on each buffer built from
		// this description.
		bufferDescription.ControlFrequency = true;
		bufferDescription.ControlPan = true;
		bufferDescription.ControlVolume = true;
	}

	public void Dispose() {
		if (bufferDescription != null) {
			bufferDescription.Dispose();
			bufferDescription = null;
		}
		if (secondaryBuffer != null) {
			secondaryBuffer.Dispose();
			secondaryBuffer = null;
		}
		if (device != null) {
			device.Dispose();
			device = null;
		}
	}

	private void MakeSound(string sound) {
		if (settings.Sound[0].SoundOn) {
			// The old buffer is disposed before the new one is built.
			if (secondaryBuffer != null)
				secondaryBuffer.Dispose();
			secondaryBuffer = new SecondaryBuffer(GetType().Assembly.GetManifestResourceStream("Take6.Client.Sounds." + sound + ".wav"), bufferDescription, device);
			// DirectSound volume runs from -10000 (silent) to 0 (full), so a setting of 10000
			// gives 0 and a setting of 7000 gives -3000.
			secondaryBuffer.Volume = settings.Sound[0].Volume - 10000;
			secondaryBuffer.Play(0, BufferPlayFlags.Default);
		}
	}

	public void Slurp() {
		MakeSound("Slurp");
	}
	public void Cheering() {
		MakeSound("Cheering");
	}
	public void Booing() {
		// The sv-SE language setting plays the Konsult resource instead.
		if (settings.General[0].Language.Equals("sv-SE"))
			MakeSound("Konsult");
		else 
			MakeSound("Booing");
	}
}

}
