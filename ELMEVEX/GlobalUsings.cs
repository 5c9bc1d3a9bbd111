// The project's global usings (one file, kept by the project's owner).
global using ELMEVEX.Utils;
