using System.IO;
using System.Threading;
using System.Collections.Generic;
using UnityEngine;

namespace BridaFen.Vellenex.DataOutput {

	/// <summary>
	/// Appends text lines to a file in the temporary cache folder. Queued writes happen on a
	/// background thread, and forced writes happen on the caller's thread.
	/// </summary>
	public class FileDataWriter : IDataWriter {

		private const string FILE_NAME = "TheAllSeenEye.log";

		private string			_basePath;
		private bool			_isEnabled;
		private Queue<string> 	_buffer;
		private Thread			_writeThread;
		private StreamWriter	_writer;

		public FileDataWriter() {

			_buffer		= new Queue<string>();
			_basePath 	= Application.temporaryCachePath;

			// open file
			Debug.Log("[FileDataWriter] Loggin to: " + FilePath);
			// If the file cannot be opened, _writer stays null. WriteData then drops everything,
			// and the background thread is still started.
			GetWriter();

			LaunchThread();
		}

		private void GetWriter() {

			_writer = null;

			try {
				_writer = File.AppendText(FilePath);
			} catch (IOException iex) {
				Debug.LogError("[FileDataWriter][GetWriter] Error getting Writer: " + iex.ToString());
			} catch (System.Exception ex) {
				Debug.LogError("[FileDataWriter][GetWriter] Error getting Writer: " + ex.ToString());
			}
		}

		public string FilePath {
			get { return _basePath + "/" + FILE_NAME; }
		}
			
		private void LaunchThread() {

			_writeThread 				= new Thread(WriteToFile);
			_writeThread.Priority 		= System.Threading.ThreadPriority.BelowNormal;
			// A background thread, so it does not keep the process alive when the app exits.
			_writeThread.IsBackground 	= true;

			_writeThread.Start();
		}

		public bool Enable{
			get { return _isEnabled; }
			set { 
				_isEnabled = value;
			}
		}

		public void WriteData(object data) {

			if (!_isEnabled) {
				return;
			}

			// This drops data when the file could not be opened.
			if (_writer == null) {
				return;
			}

			lock(_buffer) {
				_buffer.Enqueue(data.ToString());

				// Notifies a thread in the waiting queue of a change in the locked object's state.
				//
				//It causes thread to transition to the Ready state.
				//The Pulse method has no effect unless the thread calls the Wait method. 
				Monitor.Pulse(_buffer);
			}

		}

		/// <summary>
		/// This bypasses both the queue and the Enable flag, and writes on the caller's thread.
		/// </summary>
		public void ForceWriteData(object data) {
			lock(_buffer) {
				_writer.WriteLine(data);
				_writer.Flush();
			}
		}

		/// <summary>
		/// run the code that writes to disk in another thread.
		/// no one should touch the queue until next loop begins
		/// </summary>
		private void WriteToFile() {

			while (true) {

				lock (_buffer) {

					while(_buffer.Count > 0){

						string msg = _buffer.Dequeue();

						_writer.WriteLine(msg);
						_writer.Flush();
					}

					// calls the thread to wait, unlocks the section, and lock again when the thread gets executed
					Monitor.Wait(_buffer);
				}
			}
		}

		/// <summary>
		/// The thread is stopped before the writer is closed, so the thread is not writing when the
		/// stream goes away.
		/// </summary>
		public void Close() {

			if (_writeThread != null) {
				try {
					_writeThread.Abort();
				} catch (System.Exception ex) {
					Debug.LogError("[FileDataWriter][Close] Error Aborting Thread: " + ex.ToString());
				} finally {
					_writeThread = null;
				}
			}

			if (_writer != null) {
				try {
					_writer.Close();
					_writer.Dispose();
				} catch (System.Exception ex) {
					Debug.LogError("[FileDataWriter][Close] Error Closing Writer: " + ex.ToString());
				} finally {
					_writer = null;
				}
			}
		}

	}

}
