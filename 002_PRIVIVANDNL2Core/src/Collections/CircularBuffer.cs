using System;

namespace PRIVIVAN.DNL2.Core.Collections
{
	/// <summary>
	/// A fixed-capacity FIFO buffer. Not thread-safe: callers lock around it.
	/// </summary>
	public class CircularBuffer<T>
	{
		private readonly T[] _buffer;
		private readonly bool _allowOverflow;
		private int _head;
		private int _size;

		public CircularBuffer(int capacity, bool allowOverflow)
		{
			_buffer = new T[capacity];
			_allowOverflow = allowOverflow;
		}

		/// <summary>
		/// The number of items stored.
		/// </summary>
		public int Size { get { return _size; } }

		public void Clear()
		{
			_head = 0;
			_size = 0;
		}

		/// <summary>
		/// Appends the items; when full, the oldest are overwritten if overflow is allowed.
		/// </summary>
		public void Put(T[] src)
		{
			if (!_allowOverflow && _size + src.Length > _buffer.Length)
				throw new InvalidOperationException("CircularBuffer overflow");
			foreach (T item in src)
			{
				_buffer[(_head + _size) % _buffer.Length] = item;
				if (_size < _buffer.Length)
					_size++;
				else
					_head = (_head + 1) % _buffer.Length;
			}
		}

		/// <summary>
		/// Moves up to count items into dst at offset and returns how many were moved.
		/// </summary>
		public int Get(T[] dst, int offset, int count)
		{
			int n = Math.Min(count, _size);
			for (int i = 0; i < n; i++)
				dst[offset + i] = _buffer[(_head + i) % _buffer.Length];
			_head = (_head + n) % _buffer.Length;
			_size -= n;
			return n;
		}
	}
}
