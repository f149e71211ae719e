using System;
using System.Collections.Generic;

namespace ValreNex.Models.SalmonMessage
{
    /// <summary>
    /// Content buffer that does not have to allocate each time
    /// </summary>
	[Serializable]
	public class ContentBuffer
    {
        #region declarations
        private int length;
        /// <summary>
        /// Each Write stores its own chunk. Chunks are never merged or resized, so Read and ToArray
        /// walk them in insertion order.
        /// </summary>
        private List<byte[]> buffers = new List<byte[]>();

        #endregion
		
		#region Constructors and Destructors

        /// <summary>
        /// initializes a new instance of <see cref="ContentBuffer" />  class.
        /// </summary>
        public ContentBuffer()
        {
        }
        #endregion
		
		#region Properties

        /// <summary>
        /// gets the length of the data captured by the content buffer
        /// </summary>
        public int Length
        {
            get { return length; }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Writes the specified buffer source data buffer
        /// </summary>
        /// <param name="buffer">data buffer to write from</param>
        /// <param name="start">start of chunk to write</param>
        /// <param name="length">length of chunk to write</param>
        public void Write(byte[] buffer, int start, int length)
        {
            // The bytes are copied, so later changes to the caller's array do not alter stored
            // content. A zero length still adds an empty chunk.
            byte[] temp_buffer = new byte[length];
            Array.Copy(buffer, start, temp_buffer, 0, length);
            this.buffers.Add(temp_buffer);
            this.length += length;

        }

        /// <summary>
        /// Reads the specified buffer.
        /// </summary>
        /// <param name="destBuff">The destination buffer.</param>
        /// <param name="destStart">The start position in the destination buffer.</param>
        /// <param name="readStart">The start position to read from.</param>
        /// <param name="length">The length.</param>
        /// <returns></returns>
        public int Read(byte[] destBuff, int destStart, int readStart, int length)
        {
            // A read starting at or past the end copies nothing and returns 0.
            if (readStart>=this.Length) 
            {
                return 0;
            }

            // Clamp to the data that is there. For example, with Length 10, readStart 6 and length
            // 8, only 4 bytes are read.
            if (readStart + length > this.Length)
            {
                length = this.Length - readStart;
            }

            int readLength = length;
            if (length <= 0)
            {
                return 0;
            }

            int buffer_index = 0;

            // find the starting buffer to read from
            while(readStart > 0)
            {
                // Skip whole chunks until the offset falls inside one. With chunks of 4 and 6
                // bytes and readStart 5, reading starts in chunk 1 at offset 1.
                if (this.buffers[buffer_index].Length <= readStart)
                {
                    readStart -= this.buffers[buffer_index].Length;
                    buffer_index++;
                }
                else
                {
                    // read start is inside this bank
                    break;
                }
            }

            // read into dest banks
            while (length > 0)
            {
                int copy_length = length;
                if ( readStart+copy_length > this.buffers[buffer_index].Length)
                {
                    copy_length = this.buffers[buffer_index].Length - readStart;
                }
                Array.Copy(this.buffers[buffer_index], readStart, destBuff, destStart, copy_length);
                length -= copy_length;
                // Only the first chunk is entered part way; every later chunk is read from its
                // start.
                readStart = 0;
                destStart += copy_length;
                buffer_index++;
            }

            return readLength;
        }

        /// <summary>
        /// Return the buffer as byte array
        /// </summary>
        /// <returns>buffer as byte array</returns>
        public byte[] ToArray()
        {
            // Length is the sum of all chunk lengths, so the copies fill the array exactly.
            byte[] buffer = new byte[this.Length];
            int start = 0;
            foreach (byte[] bank in this.buffers)
            {
                Array.Copy(bank, 0, buffer, start, bank.Length);
                start += bank.Length;
            }
            return buffer;
        }
        #endregion
    }
}
