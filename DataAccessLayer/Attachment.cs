/*
 * Models one Files row in memory and provides static helpers that write an object graph to a file
 * or memory stream and rebuild it, using the SOAP or binary formatter. Attachment keeps FileNotes
 * at most 255 characters and flags HasChanged when a different note is assigned. The file helpers
 * open a stream in a try, wrap any failure in a new Exception carrying only the inner message, and
 * close the stream in finally. The memory pair expects BinarySerializeToMemory output to be handed
 * to BinaryDeserializeFromMemory.
 */
using System;
using System.Windows.Forms; 


namespace DataAccessLayer
{
	/// <summary>
	/// 声明附件有关的对象
	/// </summary>
	/// 

	public class Attachment
	{

		//表Files的记录在内存中的对象模型
		public int		FileID=0;			//使用表Files的FileID字段，这里意义不大
		public string	FileName="";		//磁盘文件名
		public long		FileSize=0;			//文件大小

		private string _notes="";	//文件备注
		public string	FileNotes
		{
			get
			{
				return _notes;
			}
			set
			{
				// The change test runs before truncation, so assigning the same 300-character text
				// twice sets HasChanged both times, because the stored 255-character value never
				// equals it; a null value throws at the Length check below.
				if(_notes!=value)
				{
					//设置有无改变
					HasChanged=true;
				}
				// Example: a 300-character note keeps characters 0 to 254.
				if(value.Length>255)
				{
					//小于255个字符
					_notes=value.Substring(0,255);
				}
				else
				{
					_notes=value;
				}
			}
		}		
		//标志字段
		public bool HasChanged=false;		//表示文件是否有变化

		public Attachment()
		{

		}
	}


	//对象的串行化，属于API的内容
	/// <summary>
	/// 提供对象的二进制串行化和soap串行化
	/// </summary>
	public	 class DeepSerializer
	{
		/// <summary>
		/// Every member is static; this constructor creates an instance with no state.
		/// </summary>
		public DeepSerializer()
		{
		}

		
		//序列化为SOAP格式
		public static void SoapSerialize(object obj,string fileName)
		{
			//无参数或参数不合法
			if(fileName.Trim()==string.Empty)
			{
				// Only blank names are rejected here, before any stream opens; a null fileName
				// fails at Trim with an unwrapped NullReferenceException.
				throw new Exception("请指定要串行化的文件名，在DeepSerializer.SoapSerialize中");
			}


			//SOAP串行化对象
			System.Runtime.Serialization.Formatters.Soap.SoapFormatter soapFormater=new System.Runtime.Serialization.Formatters.Soap.SoapFormatter();

			System.IO.FileStream fileStream=null;	//文件流变量不一定有气候值
			try
			{
				// File.Create truncates an existing file, so a failed Serialize can leave a
				// partial or empty file behind.
				fileStream=System.IO.File.Create(fileName);
				//串行化并写到文件
				//对象如果是null则报错
				soapFormater.Serialize(fileStream,obj);
			}
			catch(System.Exception e)
			{
				throw new Exception("在串行化为SOAP时出错，在DeepSerializer.SoapSerialize中，下层对象返回的信息："+e.Message);
			}
			finally
			{
				//一定关闭文件流
				if(fileStream!=null) fileStream.Close();
			}
		}

        
		//重建SOAP格式的对象
		//返回值是object
		//要求object_被调用中再强制转换类型
		public static object SoapDeserialize(string fileName)
		{
			//无参数或参数不合法
			if(fileName.Trim()==string.Empty)
			{
				throw new Exception("请指定要串行化的文件名，在DeepSerializer.SoapDeserialize中");
			}

			System.IO.FileStream fileStream=null;	//文件流变量不一定有气候值
			//SOAP串行化对象
			System.Runtime.Serialization.Formatters.Soap.SoapFormatter soapFormater=new System.Runtime.Serialization.Formatters.Soap.SoapFormatter();
			// The finally block closes the stream only after Deserialize has produced the returned
			// object.
			try
			{
				//读取文件
				fileStream=System.IO.File.OpenRead(fileName);
				//重建
				return soapFormater.Deserialize(fileStream);
			}
			catch(System.Exception e)
			{
				throw new Exception("在打开文件"+fileName+"进行对象重建时发生错误，在DeepSerializer.SoapSerialize中，下层对象返回的信息："+e.Message);
			}
			finally
			{
				//一定要关闭文件流
				if(fileStream!=null) fileStream.Close();
			}
		}

		//序列化为binary格式
		public static void BinarySerialize(object obj,string fileName)
		{
			//无参数或参数不合法
			if(fileName.Trim()==string.Empty)
			{
				throw new Exception("请指定要串行化的文件名，在DeepSerializer.BinarySerialize中");
			}
			// Unlike SoapSerialize, a null obj is a silent no-op and no file is created.
			if(obj==null) return;

			System.IO.FileStream fileStream=null;	//文件流变量不一定有气候值
			//Binary串行化方法一
			System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bf=new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
			try
			{
				//打开文件进行写操作
				//已经有存在的文件将被替换
				fileStream=System.IO.File.Create(fileName);
				//写操作
				bf.Serialize(fileStream,obj);
			}
			catch(System.Exception e)
			{
				throw new System.Exception("在打开文件并将对象按二进制格式写入文件时出错，在DeepSerializer.BinarySerialize中，下层对象返回的信息："+e.Message);
			}
			finally
			{
				//一定要关闭文件流
				if(fileStream!=null) fileStream.Close();
			}
		}

		//重建Binary格式的对象
		public static object BinaryDeserialize(string fileName) 
		{
			//无参数或参数不合法
			if(fileName.Trim()==string.Empty)
			{
				throw new Exception("请指定要串行化的文件名，在DeepSerializer.BinaryDeserialize中");
			}
            
			System.IO.FileStream fileStream=null;	//文件流变量不一定有气候值
			//Binary串行化方法一
			System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bf=new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
			try
			{
				//打开文件
				fileStream=System.IO.File.OpenRead(fileName);
				//返回对象
				return bf.Deserialize(fileStream);
			}
			catch(System.Exception e)
			{
				throw new Exception("在打开文件"+fileName+"时出错，在DeepSerializer.BinaryDeserialize中，下层对象返回的信息："+e.Message);
			}
			finally
			{
				//一定要关闭文件流
				if(fileStream!=null) fileStream.Close();
			}
		}

		//序列化到内存流，返回值是一个内存流
		//内存流是动态分配空间的，不需要预分配大小
		public static System.IO.MemoryStream BinarySerializeToMemory(object obj)
		{
			//判断参数
			if(obj==null) return null;

			// Declared outside the try so it can be returned after it; its Position is left at the
			// end of the written data.
			System.IO.MemoryStream mStream;


			try
			{
				//初始化内存流对象
				mStream=new System.IO.MemoryStream();
				//Binary串行化方法一
				System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bf=new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
				//设置串行化上下文,使得可以参照自身，否则可能死循环
				bf.Context=new System.Runtime.Serialization.StreamingContext(System.Runtime.Serialization.StreamingContextStates.Clone);

				//写操作
				bf.Serialize( mStream,obj );
			}
			catch(Exception e)
			{
				throw new Exception("在将一个对象串行化到内存流中时出错，在DeepSerializer.BinarySerializeToMemory中，下层对象返回的信息："+e.Message);
			}

			//返回对象
			return mStream;
		}



		//重建Binary格式的对象
		//返回值是object
		//要求object_被调用中再强制转换类型
		//mstream参数进行串行化的对象传递到该方法前已经是串行化到内存流，
		//这样使得不同线程反串行化同一个内存流成为可能
		//向安全性没有保证
		public static object BinaryDeserializeFromMemory(System.IO.MemoryStream mstream) 
		{
			//判断参数
			if(mstream==null) return null;

			// Rewinding to 0 lets the same stream be rebuilt any number of times, each call
			// producing a new copy of the graph.
			try
			{
				//Binary串行化方法一
				System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bf=new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
				//设置串行化上下文,使得可以参照自身，否则可能死循环
				bf.Context=new System.Runtime.Serialization.StreamingContext(System.Runtime.Serialization.StreamingContextStates.Clone);
				//重建前把流从头开始
				mstream.Position=0;
				//返回重建的对象
				return bf.Deserialize(mstream);
			}
			catch(Exception e)
			{
				throw new Exception("在从内存流中重建对象时出错，在DeepSerializer.BinaryDeserializeFromMemory中，下层对象返回的信息："+e.Message);
			}

		}

	}//end of class
}//end of namespace
