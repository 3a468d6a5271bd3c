<%@ WebService Language="C#" Class="AlnenorWebService.AlnenorWebService" %>
