<%@ WebService Language="C#" Class="AlnenorWebService.AlnenorWebService_Autoricambi" %>
