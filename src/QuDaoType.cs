/*
 * The distribution channel GameInit.QuDaoId reports.
 */

public enum QuDaoType
{
    AppStore
}
