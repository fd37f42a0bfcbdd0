/*
 * Fans data out to a log, a TCP and a file writer, kept in a dictionary by writer type. WriteData
 * only queues items, and only while the controller is enabled. Each Update drains that queue on
 * the main thread and hands every item, in arrival order, to every writer, and each writer then
 * applies its own Enable flag. ForceWriteData skips both the queue and the controller flag and
 * goes straight to all writers. OnDestroy calls Close on every writer.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using BridaFen.Vellenex.Remote;

namespace BridaFen.Vellenex.DataOutput {
	public class DataWriterController : MonoBehaviour, IDataWriter {

		private Dictionary<WriterType, IDataWriter>	_writers;
		private Queue<object>						_dataQueue;
		private bool 								isEnabled;

		private void Awake(){

			_dataQueue		= new Queue<object>();
			_writers 		= new Dictionary<WriterType, IDataWriter>();
			isEnabled 		= true;

			// creating writers
			// - always create a debug writer, just don't activate it.
			_writers.Add(WriterType.Log, 	new LogDataWriter());
			// The TCP writer is bound here to the TCPService singleton instance.
			_writers.Add(WriterType.TCP, 	new TCPDataWriter(SingletonComponent<TCPService>.instance));
			_writers.Add(WriterType.File, 	new FileDataWriter());
		}

		public bool Enable{
			get { return isEnabled; }
			set { isEnabled = value; }
		}

		public void EnableWriter(WriterType type, bool status) {

			if(!_writers.ContainsKey(type)) {
				Debug.LogWarning("[DataWriterController][EnableWriter] Writer Type not present [" + type + "]");
				return;
			}

			_writers[type].Enable = status;
		}

		public void WriteData(object data) {

			if (!isEnabled) {
				return;
			}

			_dataQueue.Enqueue(data);
		}

		public void ForceWriteData(object data) {

			foreach(IDataWriter writer in _writers.Values){
				writer.ForceWriteData(data);
			}
		}
			
		public void Close() {
			foreach(IDataWriter writer in _writers.Values){
				writer.Close();
			}
		}
			
		private void Update(){

			while (_dataQueue.Count > 0) {

				object data = _dataQueue.Dequeue();

				foreach(IDataWriter writer in _writers.Values){
					writer.WriteData(data);
				}
			}
		}

		private void OnDestroy() {
			Close();
		}

	}

}
