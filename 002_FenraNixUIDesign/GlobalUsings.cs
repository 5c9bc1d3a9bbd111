// The one place of this project for global usings and aliases that join names (BRIEF.md).
// The shared utilities (Guard, TypeUtils, DataHelper, ...) live in 010, namespace ELMEVEX.Utils.
global using ELMEVEX.Utils;
