/// <summary>
/// ModuleBuilder가 만들고 관리하는 모듈 매니저.
/// </summary>
public interface IModuleManager
{
	void startModule();

	void destroyModule();
}
