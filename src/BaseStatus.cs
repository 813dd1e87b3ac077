using System.Security.Cryptography;
using System.Text;

using UnityEngine;

using JsonFx.Json;

using FullInspector;
using FullSerializer;

/// <summary>
/// SUCCESS is 0 and later codes count up to 9; UNKNOWN_ERROR is fixed at 99.
/// </summary>
public enum BaseStatus
{
	SUCCESS 							// 操作成功
	,VALIDATION_ERROR					// 验证错误
	,AUTHENTICATION_FAILURE				// 验证未通过
	,PASSWORD_CHANGE_REQUIRED			// 要求修改密码
	,INVALID_SECRET						// 无效的secret
	,USER_NOT_FOUND						// 无法找到指定的用户
	,REQUIRES_UPDATE					// 需要更新客户端
	,REQUIRES_SYS_INFO					// 需要包含设备信息
	,IAP_VALIDATION_ERROR				// IAP验证错误
	,IAP_RECEIPT_NOT_VALID				// receipt无效
	,UNKNOWN_ERROR = 99					// 未知错误
}
