// Stand-in for PCLStorage, which no registry here serves: only the members EnglishFootball calls.
// LocalStorage is a real folder of this machine: "EnglishFootball" in the user's local application
// data folder, found afresh on each call (so XDG_DATA_HOME can point it elsewhere). Each call does
// its file work before it returns its task.
using System;
using System.IO;
using System.Threading.Tasks;

namespace PCLStorage
{
    /// <summary>
    /// Maps LocalStorage to one folder that is created on demand and runs the folder calls over
    /// System.IO paths. CreateFileAsync settles a name collision by its option: FailIfExists faults
    /// the task, GenerateUniqueName tries names such as "a (2).json", then "a (3).json",
    /// ReplaceExisting empties the file, and OpenIfExists keeps it.
    /// </summary>
    public enum ExistenceCheckResult
    {
        NotFound,
        FileExists,
        FolderExists
    }

    public enum CreationCollisionOption
    {
        GenerateUniqueName,
        ReplaceExisting,
        FailIfExists,
        OpenIfExists
    }

    public interface IFile
    {
        string Name { get; }
        string Path { get; }
    }

    public interface IFolder
    {
        string Path { get; }
        Task<ExistenceCheckResult> CheckExistsAsync(string name);
        Task<IFile> GetFileAsync(string name);
        Task<IFile> CreateFileAsync(string desiredName, CreationCollisionOption option);
    }

    public interface IFileSystem
    {
        IFolder LocalStorage { get; }
    }

    public static class FileSystem
    {
        public static IFileSystem Current { get; } = new LocalFileSystem();
    }

    internal class LocalFileSystem : IFileSystem
    {
        public IFolder LocalStorage
        {
            get
            {
                var dataFolder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.DoNotVerify);
                var path = System.IO.Path.Combine(dataFolder, "EnglishFootball");
                Directory.CreateDirectory(path);
                return new LocalFolder(path);
            }
        }
    }

    internal class LocalFolder : IFolder
    {
        public string Path { get; }

        public LocalFolder(string path)
        {
            Path = path;
        }

        public Task<ExistenceCheckResult> CheckExistsAsync(string name)
        {
            var path = System.IO.Path.Combine(Path, name);
            if (File.Exists(path))
                return Task.FromResult(ExistenceCheckResult.FileExists);
            if (Directory.Exists(path))
                return Task.FromResult(ExistenceCheckResult.FolderExists);
            return Task.FromResult(ExistenceCheckResult.NotFound);
        }

        public Task<IFile> GetFileAsync(string name)
        {
            var path = System.IO.Path.Combine(Path, name);
            if (!File.Exists(path))
                return Task.FromException<IFile>(new FileNotFoundException("File not found", path));
            return Task.FromResult<IFile>(new LocalFile(path));
        }

        public Task<IFile> CreateFileAsync(string desiredName, CreationCollisionOption option)
        {
            var path = System.IO.Path.Combine(Path, desiredName);
            if (File.Exists(path))
            {
                if (option == CreationCollisionOption.FailIfExists)
                    return Task.FromException<IFile>(new IOException("File already exists: " + path));
                if (option == CreationCollisionOption.GenerateUniqueName)
                {
                    var name = System.IO.Path.GetFileNameWithoutExtension(desiredName);
                    var extension = System.IO.Path.GetExtension(desiredName);
                    for (int i = 2; File.Exists(path); i++)
                        path = System.IO.Path.Combine(Path, name + " (" + i + ")" + extension);
                }
                else if (option == CreationCollisionOption.ReplaceExisting)
                {
                    File.WriteAllText(path, string.Empty);
                }
            }
            if (!File.Exists(path))
                File.WriteAllText(path, string.Empty);
            return Task.FromResult<IFile>(new LocalFile(path));
        }
    }

    internal class LocalFile : IFile
    {
        public string Name => System.IO.Path.GetFileName(Path);
        public string Path { get; }

        public LocalFile(string path)
        {
            Path = path;
        }
    }

    public static class FileExtensions
    {
        public static Task<string> ReadAllTextAsync(this IFile file)
        {
            return Task.FromResult(File.ReadAllText(file.Path));
        }

        public static Task WriteAllTextAsync(this IFile file, string contents)
        {
            File.WriteAllText(file.Path, contents);
            return Task.CompletedTask;
        }
    }
}
