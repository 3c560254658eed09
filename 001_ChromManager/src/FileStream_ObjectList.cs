/*
 * Derives from FileStream, passing path, mode, access and share to the base constructor.
 */
namespace ChromManager
{
	public class FileStream_ObjectList : System.IO.FileStream
	{

		public FileStream_ObjectList(string path,System.IO.FileMode mode,System.IO.FileAccess access,System.IO.FileShare share):
			base(path,mode,access,share)
		{
		}

	}
}
